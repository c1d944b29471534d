namespace Gaia.FullSerializer {
    /// <summary>
    /// Called before or after a type is serialized or deserialized.
    /// </summary>
    public interface fsISerializationCallbacks {
        void OnBeforeSerialize(System.Type storageType);
        /// <summary>
        /// The data is passed by ref, so an implementation can edit or replace it.
        /// </summary>
        void OnAfterSerialize(System.Type storageType, ref fsData data);
        void OnBeforeDeserialize(System.Type storageType, ref fsData data);
        void OnAfterDeserialize(System.Type storageType);
    }
}
