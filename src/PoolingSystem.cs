using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps inactive copies of a prefab for reuse. T is GameObject, or a component on the prefab's root.
/// </summary>
public class PoolingSystem<T> where T : class {
	GameObject prefab;
	List<T> kept = new List<T>();

	public PoolingSystem(GameObject prefab, int count){
		this.prefab = prefab;
		for(int i=0; i<count; ++i){
			T element = createElement();
			gameObjectOf(element).SetActive(false);
			kept.Add(element);
		}
	}

	/// <summary>
	/// Activates and returns a kept copy, or a new one when none is left.
	/// </summary>
	public T GetElement(){
		T element;
		if(kept.Count > 0){
			element = kept[0];
			kept.RemoveAt(0);
		}else
			element = createElement();
		gameObjectOf(element).SetActive(true);
		return element;
	}

	/// <summary>
	/// isGameObject tells whether the element is the GameObject itself (true) or a component on one
	/// (false). Either way the object leaves the scene and is kept for the next GetElement, once.
	/// </summary>
	public void ReleaseElement(T element, bool isGameObject){
		GameObject go = isGameObject ? element as GameObject : (element as Component).gameObject;
		go.SetActive(false);
		if(!kept.Contains(element))
			kept.Add(element);
	}

	T createElement(){
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if(typeof(T) == typeof(GameObject))
			return go as T;
		return go.GetComponent(typeof(T)) as T;
	}

	GameObject gameObjectOf(T element){
		return element as GameObject ?? (element as Component).gameObject;
	}
}
