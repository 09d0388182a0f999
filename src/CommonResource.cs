using lorrevia.com.Bridge.Common;

namespace lorrevia.com.Bridge.Resource.Common
{
    /// <summary>Messages of lorrevia.com.Bridge.Common (CommonResource.resx)</summary>
    public class CommonResource : ResourceBase
    {
    }
}
