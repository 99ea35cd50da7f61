/*
 * Declares one refreshable reward entry with a settable id, type, icon, name and description
 * texts. Its num can only be read.
 */
using System;
using UnityEngine;

namespace Alsanor.Hex4
{
	public interface IReward : IUpdateable
	{

		int id { get; set; }
		int num { get; }

		int type { get; set; }
		String icon { get; set; }
		String name { get; set; }
		String desc { get; set; }
		String desc_key { get; set; }

	}


}
