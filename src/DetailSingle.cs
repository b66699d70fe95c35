/*
 * Builds one row of a details list as a UI GameObject. Generate instantiates a prefab chosen by
 * the field type, then writes the label into it and, unless the row is a horizontal separator, the
 * value as well. The three steps share the _detail field, so the label and value setters only work
 * after _InstantiateDetailObject has filled it. Child lookups try a direct child first and fall
 * back to one nested under "Container".
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class DetailSingle : Detail
{
    private string label;
    private string value;
    private FieldTypes fieldType;

    private GameObject _detail;

    public DetailSingle (string label, string value, FieldTypes fieldType)
    {
        this.label = label;
        this.value = value;
        this.fieldType = fieldType;
    }

    /// <summary>
    /// Sets value to null. Of the field types, only HorizontalSeperator never reads it, because
    /// _SetDetailValue returns before its switch for separators.
    /// </summary>
    public DetailSingle (string label, FieldTypes fieldType)
    {
        this.label = label;
        this.value = null;
        this.fieldType = fieldType;
    }

    public override GameObject Generate() {
        _detail = _InstantiateDetailObject ();
        _SetDetailLabel ();
        _SetDetailValue ();

        return _detail;
    }

    private void _SetDetailLabel() {
        // A separator prefab carries its Text on the root object, so the label goes there and no
        // child lookup is made.
        if (fieldType == FieldTypes.HorizontalSeperator) {
            _detail.GetComponent<Text> ().text = label;
            return;
        }

        Transform label_go = _detail.transform.Find ("DetailLabel");

        if (label_go == null) {
            label_go = _detail.transform.Find ("Container").transform.Find ("DetailLabel");
        }

        Text label_component = label_go.gameObject.GetComponent<Text> ();
        label_component.text = label;
    }

    private void _SetDetailValue() {
        if (fieldType == FieldTypes.HorizontalSeperator) {
            return;
        }

        // The value child must be named exactly "DetialValue", either directly under the root or
        // under "Container".
        Transform value_go = _detail.transform.Find ("DetialValue");

        if (value_go == null) {
            value_go = _detail.transform.Find ("Container").Find ("DetialValue");
        }

        switch (fieldType) {
            case FieldTypes.Text:
            case FieldTypes.LongText:
                Text value_component = value_go.gameObject.GetComponent<Text> ();
                value_component.text = this.value;
            break;
            case FieldTypes.CheckBox: {
                    Toggle value_component_toggle = value_go.gameObject.GetComponent<Toggle>();
                    // The toggle is on only when the stored string is exactly "true";
                    // string.Equals is case-sensitive, so "True" turns it off.
                    value_component_toggle.isOn = this.value.Equals("true");
                break;
                    }
            case FieldTypes.Slider:
                    Slider value_component_slider = value_go.gameObject.GetComponent<Slider>();
                    // float.Parse uses the current culture, so a value such as "0.5" must match
                    // that culture's decimal format.
                    value_component_slider.value = float.Parse(this.value);
            break;
        }
    }

    private GameObject _InstantiateDetailObject() {
        string path;
        switch (fieldType) {
            case FieldTypes.Text:
                path = "Prefabs/UI/DetailsList/DetailText";
            break;
            case FieldTypes.LongText:
                path = "Prefabs/UI/DetailsList/DetailLongText";
            break;
            case FieldTypes.CheckBox:
                path = "Prefabs/UI/DetailsList/DetailCheckBox";
            break;
            case FieldTypes.Slider:
                path = "Prefabs/UI/DetailsList/DetailSlider";
            break;
            case FieldTypes.HorizontalSeperator:
                path = "Prefabs/UI/DetailsList/HorizontalSeperator";
            break;
            // Any unlisted field type falls back to an empty resource path.
            default:
                path = string.Empty;
            break;
        }

        return (GameObject)UnityEngine.Object.Instantiate (Constant.GetObject(path));
    }
}
