/*
 * Abstract base for entities identified by an integer Id. Equals converts its argument with "as",
 * so any object that is not a BaseEntity reaches vmethod_0 as null; the comparison itself is left
 * to vmethod_0.
 */
using Elsaria.Core;
using System.Diagnostics;

namespace App.Messaging
{
    public abstract partial class BaseEntity
    {
        #region Fields
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int id;

        #endregion
        #region Constructors
        protected BaseEntity()
        {
        }
        #endregion
        #region Properties
        /// <summary>
        /// Defaults to 0 until assigned.
        /// </summary>
        public virtual int Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }
        #endregion
        #region Methods
        public override bool Equals(object obj)
        {
            return vmethod_0(obj as BaseEntity);
        }
        #endregion
    }
}
