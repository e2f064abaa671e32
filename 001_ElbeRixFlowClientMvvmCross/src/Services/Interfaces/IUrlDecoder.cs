/*
 * Decodes a URL query string into a dictionary of keys and values.
 */
using System.Collections.Generic;

namespace ElbeRix.Flow.Client.MvvmCross.Services.Interfaces
{
    public interface IUrlDecoder
    {
        Dictionary<string, string> DeocdeUrl(string query);
    }
}
