/*
 * Roll link tied to a stat: statID is "fitness" unless the record names another, and the link
 * reports the SKILL type.
 */
using System.Collections;
using UnityEngine;

public class BBDifficultyLink : BBRollLink
{
	public string statID = "fitness";
	
	public BBDifficultyLink(System.Collections.Hashtable aRecord) : base(aRecord)
	{
		if (record["statID"] != null)
			statID = record["statID"] as string;
	}
	

	
	public override BBLinkType activeLinkType()
	{
		return BBLinkType.SKILL;
	}
} 
