using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hands out freed objects again before it makes new ones from the prefab.
/// </summary>
public class ObjectPool {
  public GameObject prefab;

  Stack<GameObject> _free = new Stack<GameObject>();

  public GameObject Allocate(Vector3 position, Quaternion rotation) {
    while (_free.Count > 0) {
      var obj = _free.Pop();
      // The pool outlives the level; the objects of a level that was left are gone.
      if (obj == null) {
        continue;
      }
      obj.transform.position = position;
      obj.transform.rotation = rotation;
      obj.SetActive(true);
      return obj;
    }
    return Object.Instantiate(prefab, position, rotation) as GameObject;
  }

  public void Free(GameObject obj) {
    obj.SetActive(false);
    _free.Push(obj);
  }
}
