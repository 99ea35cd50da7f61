/*
 * Holds a string-keyed argument dictionary that is filled with AddArg, read through PopArg, and
 * has a Reset method.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
	public interface ICommonArgs
	{

		Dictionary<string, object> args { get; set;}


		void AddArg(string key,object value);

		object PopArg(string key);

		void Reset();
	}
}
