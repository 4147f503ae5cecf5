/*
 * Declares a field-only attribute that stores another field's name, plus a class whose Start and
 * Update are empty.
 */
using UnityEngine;

[System.AttributeUsage(System.AttributeTargets.Field)]
public class SerializeDependency : System.Attribute
{
    public SerializeDependency(string fieldName)
    {
        FieldName = fieldName;
    }

    public string FieldName { get; set;}
}

public class BelvevexInspectorAttributes
{
    void Start()
    {
    }

    void Update()
    {

    }
}
