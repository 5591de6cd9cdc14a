// Stand-in for the product's hidden-string table, which both parts read by id: each id reads as its
// decimal text (924 gives "924") and nothing else. It decodes nothing and holds no texts.
using System.Globalization;

namespace ResourceLookup
{
    public static class ResourceTextReader
    {
        public static string GetString(int id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }
    }
}
