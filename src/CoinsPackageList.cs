/*
 * Asset holding coin packages; the indexer returns the first whose name or SKU_ID matches, or
 * null.
 */
using UnityEngine;

public class CoinsPackageList : ScriptableObject {

	public CoinsPackage[] packages;

	public CoinsPackage this[string name]
	{
		get
		{

			foreach(CoinsPackage pkg in packages)
			{
				if(pkg.name == name || pkg.SKU_ID == name)
				{
					return pkg;
				}
			}

			return null;
		}
	}

}
