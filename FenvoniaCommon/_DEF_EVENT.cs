using System.Linq;

namespace FenvoniaCommon
{
    public static class _DEF_EVENT
    {
        // Every event code a device records: 1..59, one per EVENT_ID1_ENUM member.
        public static readonly byte[] _TYPE_ALL_LIST = Enumerable.Range(1, 59).Select(i => (byte)i).ToArray();
    }
}
