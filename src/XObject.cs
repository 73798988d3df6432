/*
 * Base for objects that log a one-line description from LogString, prefixed by a tag that defaults
 * to the simple name of T; Log(tag) adds an outer caller tag.
 */
using UnityEngine;

public abstract class XObject<T>
{
	// member methods
    public abstract string LogString();
	
	private string _tag = "XObject";
	public XObject()
	{
		Tag = typeof(T).Name;
	}
	
	public string Tag
	{
		get{return _tag;}
		set{_tag = value;}
	}
	public void Log()
	{
		Log(null);
	}
	public void Log(string tag)
	{
		if( tag != null ){
        	Debug.Log(tag+" < "+Tag+" : "+LogString() +" > ");
		}else{
        	Debug.Log(Tag+" : "+LogString());
		}
    }
}
