/*
 * Deep-copies an object by binary-serializing it into a memory stream and deserializing it. The
 * stream is rewound to position 0 first. The whole object graph must be serializable.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace CSharp.Library.Extensions 
{
    public static class ObjectCloneExtension
    {
        public static T CloneBySerialize<T>(this T RealObject)
        {
            using (Stream objectStream = new MemoryStream())
            {
                IFormatter formatter = new BinaryFormatter();
                formatter.Serialize(objectStream, RealObject);
                objectStream.Seek(0, SeekOrigin.Begin);
                return (T)formatter.Deserialize(objectStream);
            }
        }
    }
}
