using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Gaia
{
    /// <summary>
    /// Both locations are Vector3 values and are kept side by side.
    /// </summary>
    public struct ProtoDNAInst
    {
        public ResourceProtoDNA dna;
        public Vector3 locationWU;
        public Vector3 locationTU;
        public int age;
    }
}
namespace Gaia.FullSerializer
{
    /// <summary>
    /// Values are implicit, so Null comes last and reordering changes each stored number.
    /// </summary>
    public enum fsDataType
    {
        Array,
        Object,
        Double,
        Int64,
        UInt64,
        Boolean,
        String,
        /// <summary>
        /// Null represents a deserialized null fsData. Do not serialize an actual
        /// instance of fsDataType.Null.
        /// </summary>
        Null
    }
}
