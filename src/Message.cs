/*
 * Serializable data for localized text: a MessageAsset holds a list of id and text pairs that
 * Language.Load copies into its dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MessageAsset : ScriptableObject
{
	public  List<Message> Messages;

	public MessageAsset()
	{
	}

	public void Initialize()
	{

	}

	
}





[Serializable]
public class Message
{
	public String id;

	public String msg;

	public Message () {}
}
