/*
 * Unity's JsonUtility cannot read or write a bare top-level array, so arrays are wrapped in an
 * object with an Items field. Any JSON passed to FromJson must therefore have the form
 * {"Items":[...]}.
 */
using UnityEngine;

public class JsonHelper : MonoBehaviour {

	public static T[] FromJson<T>(string json)
	{
		Wrapper<T> wrapper = UnityEngine.JsonUtility.FromJson<Wrapper<T>>(json);
		return wrapper.Items;
	}
	
	public static string ToJson<T>(T[] array)
	{
		Wrapper<T> wrapper = new Wrapper<T>();
		wrapper.Items = array;
		return UnityEngine.JsonUtility.ToJson(wrapper);
	}
	
	public static string ToJson<T>(T[] array, bool prettyPrint)
	{
		Wrapper<T> wrapper = new Wrapper<T>();
		wrapper.Items = array;
		return UnityEngine.JsonUtility.ToJson(wrapper, prettyPrint);
	}
	
	[System.Serializable]
	private class Wrapper<T>
	{
		public T[] Items;
	}
}
