/*
 * Abstract base that stores a 16-bit object id, set once at construction and read-only afterwards.
 */
using System;

namespace AlsaVo
{
    abstract public class NOEObject
    {
        protected UInt16 _objectid;

        public NOEObject(UInt16 __objectid)
        {
            _objectid = __objectid;
        }

        public UInt16 objectid
        {
            get { return _objectid; }
        }
    }
}
