/*
 * Carries an object between Android screens inside an Intent as two string extras: the type's
 * assembly-qualified name and the object's DataContract XML. SetObjectToIntent writes both extras,
 * and GetObjectFromIntent reads them back by resolving the type, building a serializer for it and
 * parsing the XML. The ModelCreationArg pair wraps these with two fixed keys, so a writer and
 * reader must use the same key pair. When serializer creation fails on either side, or the XML
 * cannot be parsed on reading, the failure is logged and the reader returns null.
 */
using System;
using System.IO;
using Android.Content;
using System.Xml;
using System.Runtime.Serialization;
using WellaVik.Common.Helpers;

namespace WellaVik.AndroidUI.Interop
{
    public static class ViewModelPresenterHelpers
    {
        /// <summary>
        /// These fixed keys serve the ModelCreationArg helpers. Any other key pair works too,
        /// provided the writing and reading calls use the same one.
        /// </summary>
        public const string ArgTypeNameKey = "ViewModelPresenterArgTypeName";
        public const string SerializedArgKey = "ViewModelPresenterSerializedArg";

        /// <summary>
        /// Always writes both extras; a null argument or failed serialization writes empty strings,
        /// which the reader treats as no argument.
        /// </summary>
        public static void SetObjectToIntent(Intent intent, object args, string objectTypeKey, string objectKey)
        {
            string argXml = "";
            string argTypeName = "";
            if (args != null)
            {
                Type argType = args.GetType();
                // The assembly-qualified name lets the reader rebuild the exact type with
                // Type.GetType.
                argTypeName = argType.AssemblyQualifiedName;

                // If creating the serializer throws, the failure is only logged. argXml then stays
                // empty while the type name is still written, so the reader returns null.
                DataContractSerializer dcs = null;
                try
                {
                    dcs = new DataContractSerializer(argType);
                }
                catch (Exception ex)
                {
                    LogHelper.Warn("Serialization failed: {0}", ex);
                }

                if (dcs != null)
                {
                    try
                    {
                        using (StringWriter stringWriter = new StringWriter())
                        {
                            using (var xmlWriter = new XmlTextWriter(stringWriter))
                            {
                                dcs.WriteObject(xmlWriter, args);
                            }
                            // The XmlTextWriter is disposed before this line, which flushes its
                            // output into the StringWriter before the text is taken.
                            argXml = stringWriter.ToString();
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Warn("Serialization failed: {0}", ex);
                    }
                }
            }

            intent.PutExtra(objectTypeKey, argTypeName);
            intent.PutExtra(objectKey, argXml);
        }

        public static void SetModelCreationArgToIntent(this Intent intent, object args)
        {
            SetObjectToIntent(intent, args, ArgTypeNameKey, SerializedArgKey);
        }

        /// <summary>
        /// Returns null when the intent or its extras are missing, either extra is empty, the type
        /// cannot be resolved, the serializer cannot be built or the XML cannot be parsed.
        /// </summary>
        public static object GetObjectFromIntent(Intent intent, string objectTypeKey, string objectKey)
        {
            if (intent == null || intent.Extras == null)
                return null;

            var argXml = intent.Extras.GetString(objectKey);
            var argumentTypeName = intent.Extras.GetString(objectTypeKey);

            // Empty strings come from a null or unserializable argument on the writing side.
            if (string.IsNullOrEmpty(argXml) || string.IsNullOrEmpty(argumentTypeName))
                return null;

            // Returns null when the stored type cannot be resolved in the loaded assemblies.
            var argumentType = Type.GetType(argumentTypeName);

            if (argumentType != null)
            {
                DataContractSerializer dcs = null;
                try
                {
                    dcs = new DataContractSerializer(argumentType);
                }
                catch (Exception ex)
                {
                    LogHelper.Warn("Serialization failed: {0}", ex);
                }

                if (dcs != null)
                {
                    try
                    {
                        using (StringReader stringReader = new StringReader(argXml))
                        {
                            using (var xmlReader = new XmlTextReader(stringReader))
                            {
                                // Reading is limited to the plain XML body: DTDs are refused and
                                // no external resources are resolved.
                                xmlReader.DtdProcessing = DtdProcessing.Prohibit;
                                xmlReader.XmlResolver = null;
                                return dcs.ReadObject(xmlReader);
                            }
                        }
                    }
                    catch (XmlException ex)
                    {
                        // Only XmlException is caught here, so any other exception thrown by
                        // ReadObject reaches the caller.
                        LogHelper.Warn("Serialization failed: {0}", ex);
                        return null;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Reads back what SetModelCreationArgToIntent stored under the same two fixed keys.
        /// </summary>
        public static object GetModelCreationArgFromIntent(Intent intent)
        {
            return GetObjectFromIntent(intent, ArgTypeNameKey, SerializedArgKey);
        }

    }
}
