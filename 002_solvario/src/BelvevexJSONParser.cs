using System;
using System.Collections.Generic;
using System.Reflection;
using SimpleJSON;

/// <summary>
/// Names the JSON key a property or field is read from, when it differs from the member name.
/// </summary>
[AttributeUsage( AttributeTargets.Property | AttributeTargets.Field )]
public class BelvevexJSONHeaderAttribute : Attribute
{
    public BelvevexJSONHeaderAttribute( string key )
    {
        Key = key;
    }

    public string Key { get; private set; }
}

/// <summary>
/// Fills an object from a JSON object: each public property or field takes the value of the key
/// of its name (or of its BelvevexJSONHeaderAttribute). Only plain values are read (numbers,
/// bools, strings, enums); lists and nested objects are left to the caller.
/// </summary>
public static class BelvevexJSONParser
{
    public static T ParseToObj<T>( string json ) where T : new()
    {
        return ParseToObj<T>( JSONNode.Parse( json ) );
    }

    public static T ParseToObj<T>( JSONNode node ) where T : new()
    {
        T obj = new T();
        object boxed = obj;
        HashSet<string> keys = new HashSet<string>( node.Keys );

        foreach ( PropertyInfo prop in typeof( T ).GetProperties( BindingFlags.Public | BindingFlags.Instance ) )
        {
            if ( !prop.CanWrite || prop.GetIndexParameters().Length > 0 )
            {
                continue;
            }
            string key = GetKey( prop, prop.Name );
            if ( !keys.Contains( key ) )
            {
                continue;
            }
            object value = ConvertValue( node[ key ], prop.PropertyType );
            if ( value != null )
            {
                prop.SetValue( boxed, value, null );
            }
        }

        foreach ( FieldInfo field in typeof( T ).GetFields( BindingFlags.Public | BindingFlags.Instance ) )
        {
            if ( field.IsInitOnly )
            {
                continue;
            }
            string key = GetKey( field, field.Name );
            if ( !keys.Contains( key ) )
            {
                continue;
            }
            object value = ConvertValue( node[ key ], field.FieldType );
            if ( value != null )
            {
                field.SetValue( boxed, value );
            }
        }
        return (T)boxed;
    }

    private static string GetKey( MemberInfo member, string name )
    {
        BelvevexJSONHeaderAttribute header = (BelvevexJSONHeaderAttribute)Attribute.GetCustomAttribute( member, typeof( BelvevexJSONHeaderAttribute ) );
        return header != null ? header.Key : name;
    }

    /// <summary>
    /// Null for types that are not plain values.
    /// </summary>
    private static object ConvertValue( JSONNode node, Type type )
    {
        if ( type == typeof( string ) ) return node.Value;
        if ( type == typeof( int ) ) return node.AsInt;
        if ( type == typeof( float ) ) return node.AsFloat;
        if ( type == typeof( bool ) ) return node.AsBool;
        if ( type.IsEnum )
        {
            int number;
            if ( int.TryParse( node.Value, out number ) )
            {
                return Enum.ToObject( type, number );
            }
            return Enum.Parse( type, node.Value );
        }
        return null;
    }
}
