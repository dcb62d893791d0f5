// Stand-in for the maker's ZP.Net library, which can't be had: only the image service lists that ConfigHelper fills.
using System.Collections.Generic;

namespace ZP.Net
{
    public class HttpClientAdapter
    {
        public static List<string> strUrl = new List<string>();
        public static List<string> strFolder = new List<string>();
        public static List<string> strName = new List<string>();
    }
}
