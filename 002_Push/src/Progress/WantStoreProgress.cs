/*
 * Marker attributes: a class opts into progress saving, and the marked fields or properties are
 * stored.
 */
using System;
namespace Push.Progress
{
    [AttributeUsage (AttributeTargets.Class)]
    public class WantStoreProgress : Attribute { public WantStoreProgress () { } }

    [AttributeUsage (AttributeTargets.Field | AttributeTargets.Property)]
    public class StoreField : Attribute { public StoreField () { } }
}
