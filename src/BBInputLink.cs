/*
 * Roll link that carries an input ID, "playerName" unless the record gives another, and reports
 * the ARROW link type.
 */
using System.Collections;
using UnityEngine;

public class BBInputLink : BBRollLink
{
	public string inputID = "playerName";

	public BBInputLink(System.Collections.Hashtable aRecord) : base(aRecord)
	{
		if (record["inputID"] != null)
			inputID = record["inputID"] as string;
	}
	
	public override BBLinkType activeLinkType()
	{
		return BBLinkType.ARROW;
	}
}
