/*
 * Key names for reading fields from Facebook request dictionaries; FBRequest uses them for data,
 * from, id, first_name and type.
 */
namespace Alsanor.Hex4
{
	public class FBParams
	{
		public const string TYPE = "type";
		public const string DATA = "data";
		public const string ID = "id";
		public const string FROM = "from";
		public const string NAME = "name";
		public const string FRIENDS = "friends";
		public const string FIRST_NAME = "first_name";
		public const string INSTALLED = "installed";
		public const string BOOST_TYPE = "boost_type";
		public const string LEVEL = "level";
	}
}
