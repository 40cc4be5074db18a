/*
 * Declares the WebApiHelper class, which has no members.
 */
using Newtonsoft.Json;

namespace Client.Common
{
    public class WebApiHelper
    {
    }
}
