/*
 * Helpers for Unity objects: cloning prefabs and returning a component, walking transform
 * hierarchies by name, setting explicit UI navigation, hooking up button clicks, and measuring
 * color differences. The Instantiate overloads share one path that logs an error and returns null
 * on a missing prefab or component, and InstantiateAsChild builds on that path. Color distance
 * uses either squared RGB differences or a conversion to CIE Lab through RGBtoLAB and its two
 * pivot helpers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public static class UnityEngineExtensions
{
	public static T Instantiate<T>(this MonoBehaviour caller, GameObject prefab) where T : UnityEngine.Object
	{
		GameObject newObject = null;
		return Instantiate<T>(caller, prefab, out newObject);
	}

	/// <summary>
	/// Clones the prefab and returns its T component. When the clone lacks T, the error is logged
	/// and null is returned, but newObject still holds the clone in the scene.
	/// </summary>
	public static T Instantiate<T>(this MonoBehaviour caller, GameObject prefab, out GameObject newObject) where T : UnityEngine.Object
	{
		if (prefab == null)
		{
			Debug.LogError("\"prefab\" is null");
			newObject = null;
			return null;
		}

		newObject = UnityEngine.Object.Instantiate<GameObject>(prefab);
		
		T prefabComponent = newObject.GetComponent<T>();
		if (prefabComponent != null)
		{
			return prefabComponent;
		}

		Debug.LogError(string.Format("\"{0}\" does not include a \"{1}\" component", newObject.gameObject.name, typeof(T).Name));
		return null;
	}

	/// <summary>
	/// A null prefab leaves newObject null, so the parent assignment throws a
	/// NullReferenceException.
	/// </summary>
	public static T InstantiateAsChild<T>(this MonoBehaviour caller, GameObject prefab) where T : UnityEngine.Object
	{
		GameObject newObject;		
		T newComponent = caller.Instantiate<T>(prefab, out newObject);
		newObject.transform.parent = caller.transform;
		
		return newComponent;
	}

	public static T InstantiateAsChild<T>(this MonoBehaviour caller, GameObject prefab, out GameObject newObject) where T : UnityEngine.Object
	{
		T newComponent = caller.Instantiate<T>(prefab, out newObject);
		newObject.transform.parent = caller.transform;
		
		return newComponent;
	}

	public static void ClearTransform(this Transform folder)
	{
		// Walks the children from the last index down; Destroy takes effect at the end of the
		// frame, so childCount does not shrink during the loop.
		for (int i = folder.childCount - 1; i >= 0; --i)
		{
			UnityEngine.Object.Destroy(folder.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Finds the top object by name, then descends one child name per path entry. Once a step is
	/// missing, the transform stays null and the method returns null, as it does when the top
	/// object is missing.
	/// </summary>
	public static T GetComponentThroughPath<T>(string parentNodeName, params string[] pathToObject) where T : UnityEngine.Object
	{
		GameObject parentNode = GameObject.Find(parentNodeName);
		if (parentNode != null)
		{
			Transform parentTransform = parentNode.transform;

			for (int i = 0; i < pathToObject.Length; ++i)
			{
				if (parentTransform != null)
				{
					parentTransform = parentTransform.transform.Find(pathToObject[i]);
				}
			}
			if (parentTransform != null)
			{
				return parentTransform.GetComponent<T>();
			}
			else
			{
				return null;
			}
		}
		else
		{
			return null;
		}
	}

	public static T GetParent<T>(this MonoBehaviour obj, string parentName) where T : UnityEngine.Object
	{
		return GetParent<T>(obj.transform, parentName);
	}

	public static T GetParent<T>(this GameObject obj, string parentName) where T : UnityEngine.Object
	{
		return GetParent<T>(obj.transform, parentName);
	}

	/// <summary>
	/// Checks the object itself first, then each ancestor up to the root, and returns T from the
	/// first one whose name matches, or null if none does.
	/// </summary>
	public static T GetParent<T>(this Transform obj, string parentName) where T : UnityEngine.Object
	{
		if (obj.name == parentName)
		{
			return obj.GetComponent<T>();
		}
		else if (obj.parent != null)
		{
			return GetParent<T>(obj.parent, parentName);
		}
		else
		{
			return null;
		}
	}

	public static bool HasParentNamed(this MonoBehaviour obj, string parentName)
	{
		return obj.transform.HasParentNamed(parentName);
	}
	
	public static bool HasParentNamed(this GameObject obj, string parentName)
	{
		return obj.transform.HasParentNamed(parentName);
	}

	/// <summary>
	/// Same walk as GetParent, including the object itself, but it only reports whether a match
	/// exists.
	/// </summary>
	public static bool HasParentNamed(this Transform obj, string parentName)
	{
		if (obj.name == parentName)
		{
			return true;
		}
		else if (obj.parent != null)
		{
			return obj.parent.HasParentNamed(parentName);
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Returns radians from Atan2: origin (0,0) with target (0,1) gives about 1.571, and with
	/// target (-1,0) gives about 3.142.
	/// </summary>
	public static float AngleBetween(this Vector2 origin, Vector2 target)
	{
		return Mathf.Atan2(target.y - origin.y, target.x - origin.x);
	}

	public static void AddLeftNavigationEvent(this Selectable me, Selectable target)
	{
		// Navigation is a struct, so the copy is edited and assigned back; the mode is switched to
		// explicit so that the set target is used.
		Navigation menu = me.navigation;
		menu.mode = Navigation.Mode.Explicit;
		menu.selectOnLeft = target;
		me.navigation = menu;
	}

	public static void AddRightNavigationEvent(this Selectable me, Selectable target)
	{
		Navigation menu = me.navigation;
		menu.mode = Navigation.Mode.Explicit;
		menu.selectOnRight = target;
		me.navigation = menu;
	}

	public static void AddUpNavigationEvent(this Selectable me, Selectable target)
	{
		Navigation menu = me.navigation;
		menu.mode = Navigation.Mode.Explicit;
		menu.selectOnUp = target;
		me.navigation = menu;
	}

	public static void AddDownNavigationEvent(this Selectable me, Selectable target)
	{
		Navigation menu = me.navigation;
		menu.mode = Navigation.Mode.Explicit;
		menu.selectOnDown = target;
		me.navigation = menu;
	}

	/// <summary>
	/// Logs a message instead of throwing when the path does not lead to a Button.
	/// </summary>
	public static void ApplyListenerToButton(UnityAction call, string parentNodeName, params string[] pathToButton)
	{
		Button button = GetComponentThroughPath<Button>(parentNodeName, pathToButton);
		if (button != null)
		{
			button.onClick.AddListener(call);
		}
		else
		{
			Debug.Log("Could not find Button to apply action to");
		}
	}

	public static bool IsShowing(this Dropdown dropdown)
	{
		// Treats the dropdown as open when it has a child named Dropdown List.
		Transform list = dropdown.transform.Find("Dropdown List");
		return list != null;
	}

	/// <summary>
	/// Returns the squared distance without a square root: black to white gives 3.
	/// </summary>
	public static float ColorDistanceRGB(this Color color1, Color color2)
	{
		float exp = 2f;
		float distance =
			Mathf.Pow(color1.r - color2.r, exp) +
				Mathf.Pow(color1.g - color2.g, exp) +
				Mathf.Pow(color1.b - color2.b, exp);
		return distance;
	}
	
	/// <summary>
	/// Straight-line distance between the two colors after converting each to Lab; alpha is
	/// ignored.
	/// </summary>
	public static float ColorDistance94(this Color color1, Color color2)
	{
		Vector3 lab1 = RGBtoLAB(color1);
		Vector3 lab2 = RGBtoLAB(color2);
		
		float distance = Mathf.Sqrt(
			Mathf.Pow(lab1.x - lab2.x, 2f) +
				Mathf.Pow(lab1.y - lab2.y, 2f) +
				Mathf.Pow(lab1.z - lab2.z, 2f));
		
		return distance;
	}
	
	public static Vector3 RGBtoLAB(Color color)
	{
		// For the conversion I assume that the white point is D65
		Vector3 referenceColor = new Vector3(95.047f, 100.000f, 108.883f);
		
		float r = color.r;
		float g = color.g;
		float b = color.b;
		
		// Expands each sRGB channel to linear light and scales it to 0..100, matching the range of
		// the reference white.
		Vector3 temp = new Vector3(
			PivotColorValueRGB(r),
			PivotColorValueRGB(g),
			PivotColorValueRGB(b)
			);
		
		// Linear sRGB to XYZ
		temp = new Vector3(
			0.4124f * temp.x + 0.3576f * temp.y + 0.1805f * temp.z,
			0.2126f * temp.x + 0.7152f * temp.y + 0.0722f * temp.z,
			0.0193f * temp.x + 0.1192f * temp.y + 0.9505f * temp.z
			);
		
		// Observer. = 2°, Illuminant = D65
		float var_X = PivotColorValueXYZ(temp.x / referenceColor.x);
		float var_Y = PivotColorValueXYZ(temp.y / referenceColor.y);
		float var_Z = PivotColorValueXYZ(temp.z / referenceColor.z);
		
		// For white, each XYZ value divided by the white point is about 1, whose cube root is 1,
		// so L = 116 - 16 = 100 and a and b are near 0; L is floored at 0.
		Vector3 returnColor = new Vector3(
			Mathf.Max(0, 116f * var_Y - 16),
			500f * (var_X - var_Y),
			200f * (var_Y - var_Z)
			);
		
		return returnColor;
	}
	
	/// <summary>
	/// Values up to 0.04045 use the linear segment (0.04 gives about 0.31 after scaling); higher
	/// values use the 2.4 power curve.
	/// </summary>
	private static float PivotColorValueRGB(float value)
	{
		if (value <= 0.04045f)
		{
			return (value / 12.92f) * 100f;
		}
		else 
		{
			return Mathf.Pow((value + 0.055f) / 1.055f, 2.4f) * 100f;
		}
	}
	
	/// <summary>
	/// Above 0.008856 the cube root is used; below it, a linear segment applies, where 0 gives
	/// 16/116, about 0.138.
	/// </summary>
	private static float PivotColorValueXYZ(float value)
	{
		if (value > 0.008856f)
		{
			return Mathf.Pow(value, 0.33333333333f);
		}
		else
		{
			return ((903.3f * value) + 16f) / 116f;
		}
	}
}
