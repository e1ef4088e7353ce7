// Stand-in for Mono.Android's Org.Json: a type a binding names.
namespace Org.Json
{
    public class JSONObject : Java.Lang.Object
    {
    }
}
