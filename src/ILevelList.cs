/*
 * Holds a settable list of ILevel entries; ICustomLevelDic.UpdateLevelListScore takes one.
 */
using System.Collections.Generic;
using Alsanor.Hex4;

public interface ILevelList
{
	List<ILevel> levels { get; set;}
}
