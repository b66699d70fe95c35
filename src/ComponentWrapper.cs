/*
 * Non-MonoBehaviour holder that instantiates a prefab and keeps its game object, transform and one
 * component found by type name. Setup must run before any getter.
 */
using UnityEngine;

public abstract class ComponentWrapper
{

    private MonoBehaviour component;
    private GameObject gameObject;
    private Transform transform;

    public void Setup(string gameObjectPath, string componentType, Vector3 position)
    {
        // The object is spawned turned 180 degrees about Y.
        this.gameObject = (GameObject)GameObject.Instantiate(Constant.GetObject(gameObjectPath), position, Quaternion.Euler(0f, 180f, 0f));
        this.component = (MonoBehaviour)this.gameObject.GetComponent(componentType);
        this.transform = this.gameObject.transform;
    }

    /// <summary>
    /// Casts through object, so a wrong T throws InvalidCastException.
    /// </summary>
    public T GetComponent<T>() { return (T)(object)this.component; }

    public MonoBehaviour GetComponent() { return this.component; }

    public GameObject GetGameObject() { return this.gameObject; }

    public Transform GetTransform() { return this.transform; }

    public Vector3 GetPosition() { return this.transform.position; }
}
