/*
 * Non-generic XList: an XList of object with no members of its own.
 */
namespace com.branevia.system.collections.generic
{
    public class XList : XList<object>
    {
    }
}
