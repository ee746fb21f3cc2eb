using Android.Runtime;

namespace Melnolix
{
	public class Resource : _Microsoft.Android.Resource.Designer.ResourceConstant
	{
	}
}
