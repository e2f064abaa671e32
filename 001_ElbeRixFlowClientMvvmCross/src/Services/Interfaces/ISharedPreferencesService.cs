/*
 * Key-value storage for strings and booleans; the defaultValue parameter of GetSharedBool defaults
 * to true.
 */
namespace ElbeRix.Flow.Client.MvvmCross.Services.Interfaces
{
    public interface ISharedPreferencesService
    {
        void PutSharedString(string key, string value);

        string GetSharedString(string key);

        void PutSharedBool(string key, bool value);

        bool GetSharedBool(string key, bool defaultValue = true);
    }
}
