/*
 * Produces salted SHA-1 digests of byte arrays or whole objects. Every overload funnels into
 * HashWithSalt(byte[], byte[]). String salts become UTF-8 bytes, objects are first serialized with
 * BinaryFormatter, and the Base64 variants encode the 20-byte digest as a 28-character string.
 * VersionDeserializationBinder is attached to that formatter and resolves type names against the
 * executing assembly.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;

namespace Midabex.Util
{
    //http://stackoverflow.com/questions/7026372/does-the-c-sharp-binary-serializer-use-reflection
    public sealed class VersionDeserializationBinder : SerializationBinder
    {
        /// <summary>
        /// Ignores the incoming assembly name and looks typeName up in the executing assembly; it
        /// returns null when either name is empty or the type is not found there.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (!string.IsNullOrEmpty(assemblyName) && !string.IsNullOrEmpty(typeName))
            {
                Type typeToDeserialize = null;

                // Get the assembly name from current assembly, so it won't conflict with assembly version changes
                assemblyName = System.Reflection.Assembly.GetExecutingAssembly().FullName; 

                // Get the type using the typename and the assembly name
                typeToDeserialize = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
              
                return typeToDeserialize;
            }
      
            return null;
        }
    }

    public class HashHelper
    {
        /// <summary>
        /// Static salts shared across all callers and settable from anywhere.
        /// </summary>
        public static string ImageSalt { get; set; }

        public static string MessageSalt { get; set; }

        public static string HashObjectToBase64(object toHash, string salt)
        {
            byte[] saltBytes = Encoding.UTF8.GetBytes(salt);
            return HashObjectToBase64(toHash, saltBytes);
        }

        public static string HashObjectToBase64(object toHash, byte[] salt)
        {
            byte[] hashBytes = HashObject(toHash, salt);
            return Convert.ToBase64String(hashBytes);
        }

        public static byte[] HashObject(object toHash, string salt)
        {
            byte[] saltBytes = Encoding.UTF8.GetBytes(salt);
            return HashObject(toHash, saltBytes);
        }
        /// <summary>
        /// toHash must be of a type marked serializable, as ScoreHash is, or BinaryFormatter
        /// throws. The digest depends on the exact serialized bytes, so changing the type's
        /// serialized fields changes every hash.
        /// </summary>
        public static byte[] HashObject(object toHash, byte[] salt)
        {
            byte[] bytes = SerializeObject(toHash);
            return HashWithSalt(bytes, salt);
        }
        public static byte[] HashWithSalt(byte[] toHash, string salt)
        {
            byte[] saltBytes = Encoding.UTF8.GetBytes(salt);
            return HashWithSalt(toHash, saltBytes);
        }
        public static byte[] HashWithSalt(byte[] toHash, byte[] salt)
        {
            using (SHA1 hasher = SHA1.Create())
            {
                // The salt is appended after the data: 3 data bytes and 2 salt bytes give a 5-byte
                // buffer with the salt at indices 3 and 4.
                var toHashWithSalt = new byte[toHash.Length + salt.Length];
                for (int i = 0; i < toHash.Length; i++)
                {
                    toHashWithSalt[i] = toHash[i];
                }
                for (int i = 0; i < salt.Length; i++)
                {
                    toHashWithSalt[toHash.Length + i] = salt[i];
                }
                return hasher.ComputeHash(toHashWithSalt);
            }
        }

        private static byte[] SerializeObject(object toSerialize)
        {
            var serializer = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                serializer.Binder = new VersionDeserializationBinder(); 
                serializer.Serialize(stream, toSerialize);
                return stream.ToArray();
            }
        }
    }
}
