/*
 * Reflection and serialization helpers for plain objects. They copy field and property values from
 * another instance of the same runtime type, deep-clone through binary serialization in memory,
 * and write an object out as an XML string.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Xml.Serialization;

public static class ObjectExtensions
{
    private static readonly Type ConvertibleType = typeof(IConvertible);

    public static void ShallowCopyValueTypesFrom<T>(this object thisObject, T fromObject) where T : class
    {
        Type thisType = thisObject.GetType();
        Type fromType = fromObject.GetType();

        // Runtime types are compared exactly, so a derived instance cannot be copied from its base
        // type or the reverse.
        if (fromType != thisType)
        {
            throw new ArgumentException("ReflectionBasedShallowCopyFrom() thisType (" + thisType + ") must be the same as the fromType (" + fromType + ")!");
        }

        // With these flags GetFields returns this type's public and private fields and inherited
        // non-private ones. Private fields declared on base classes are not returned, so they are
        // not copied.
        FieldInfo[] fields = thisType.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);

        foreach (FieldInfo field in fields)
        {
            // Only value-type fields are copied. Reference-type fields keep this object's own
            // references.
            if (field.FieldType.IsValueType)
            {
                field.SetValue(thisObject, field.GetValue(fromObject));
            }
        }

        PropertyInfo[] properties = fromType.GetProperties(
            BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        // Every settable property without an index is copied, whatever its type, unlike the fields above.
        foreach (PropertyInfo property in properties)
        {
            if (!property.CanWrite || property.GetIndexParameters().Length > 0)
            {
                continue;
            }
            property.SetValue(
                thisObject,
                property.GetValue(fromObject, null),
                null);
        }
    }

    /// <summary>
    /// Clones an object.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="source">The object to clone.</param>
    /// <returns>A clone of the original object.</returns>
    public static T GetDeepClone<T>(this object source) where T : class
    {
        if (!typeof(T).IsSerializable)
        {
            throw new ArgumentException("The type must be serializable.", "source");
        }

        // Don't serialize a null object, simply return the default for that object
        if (ReferenceEquals(source, null))
        {
            return default(T);
        }

        // The object is written to an in-memory stream, rewound to the start and read back, giving
        // a new object graph that shares no references with the source.
        IFormatter formatter = new BinaryFormatter();
        Stream stream = new MemoryStream();
        using (stream)
        {
            formatter.Serialize(stream, source);
            stream.Seek(0, SeekOrigin.Begin);
            return (T)formatter.Deserialize(stream);
        }
    }
    /// <summary>
    /// Uses the object's runtime type, not the declared one, to build the serializer.
    /// </summary>
    public static string XmlSerializeToString(this object objectInstance)
    {
        var serializer = new XmlSerializer(objectInstance.GetType());
        var sb = new StringBuilder();

        using (TextWriter writer = new StringWriter(sb))
        {
            serializer.Serialize(writer, objectInstance);
        }

        return sb.ToString();
    }
}
