/*
 * Wraps a popup prefab that has Heading and Content children, found by name in Awake. It sets the
 * heading text and the featured image under Content.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup : MonoBehaviour {
    private GameObject heading;
    private GameObject content;

    public void Awake() {
        heading = transform.Find("Heading").gameObject;
        content = transform.Find("Content").gameObject;
    } 

    public GameObject GetHeading() {
        return heading;
    }

    public GameObject GetContent() {
        return content;
    }

    public void SetHeading(string headingText) {
        heading.GetComponent<Text>().text = headingText;
    }

    public void SetFeaturedImage(Sprite sprite) {
        // Looks up FeaturedImage on every call, so Content must keep a child of that name that has
        // an Image.
        content.transform.Find("FeaturedImage").GetComponent<Image>().sprite = sprite;
    }
}
