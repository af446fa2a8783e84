using System.IO;
using System.Runtime.Serialization;

namespace BrareNia
{
    /// <summary>
    /// Deep copies through DataContractSerializer, so a copy holds exactly the data members.
    /// </summary>
    internal static class CloneExtension
    {
        public static T Copy<T>(T source)
        {
            DataContractSerializer serializer = new DataContractSerializer(typeof(T));
            using (MemoryStream stream = new MemoryStream())
            {
                serializer.WriteObject(stream, source);
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }
    }
}
