/*
 * Declares one refreshable puzzle mission config. It holds integer id, type, picture id, goal and
 * count values, a min and max level, an avatarOnly value, text fields and two id lists, and every
 * member can be read and written.
 */
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public interface IPuzzleMissionConfig : IUpdateable
	{
		int id { 
			get;
			set; 
		}

		string desc{
			get;
			set;
		}

		string tips{
			get;
			set;
		}

		int missionType{
			get;
			set;
		}
			
		int picId{
			get;
			set;
		}

		/// <summary>
		/// goalPara1 is a single int, while goalPara2 is a list of ints.
		/// </summary>
		int goalPara1{
			get;
			set;
		}

		List<int> goalPara2{
			get;
			set;
		}

		int countType{
			get;
			set;
		}

		int minLevel{
			get;
			set;
		}

		int maxLevel{
			get;
			set;
		}

		int avatarOnly{
			get;
			set;
		}

		List<int> items{
			get;
			set;
		}

		List<int> mini{
			get;
			set;
		}
	}
}
