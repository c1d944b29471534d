namespace Gaia.FullSerializer {
    /// <summary>
    /// The default member serialization mode that FullSerializer uses.
    /// </summary>
    public enum fsMemberSerialization {
        /// <summary>
        /// Values follow declaration order, so inserting a member renumbers the ones after it.
        /// </summary>
        OptIn,
        OptOut,
        Default
    }
}
