/*
 * Defines a serializable exception that carries only a message, with no extra fields.
 */
#region USAGES

using System;
using System.Runtime.Serialization;

#endregion

namespace NoteDeFraisPortable.Sql
{
    [Serializable]
    public class BrateraSqlException : Exception
    {
        #region CONSTRUCTORS

        public BrateraSqlException(string message) : base(message)
        {

        }

        /// <summary>
        /// Used by runtime serialization to rebuild the exception; the base class restores the
        /// message and stack data from info.
        /// </summary>
        protected BrateraSqlException(SerializationInfo info, StreamingContext context) : base(info, context)
        {

        }

        #endregion
    }
}
