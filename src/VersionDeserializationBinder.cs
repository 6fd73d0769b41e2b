/*
 * Restricts BinaryFormatter type resolution to the executing assembly. Whatever assembly name a
 * saved stream records is replaced by the executing assembly's full name, so save data keeps
 * resolving when that assembly's version changes. A type is returned only if it resolves in that
 * assembly and is marked serializable. Empty names, or any other outcome, throw
 * SerializationException.
 */
using System;
using System.Runtime.Serialization;
using System.Reflection;

/*
 * Binds serialized types to the currently executing assembly.
 */
public sealed class VersionDeserializationBinder : SerializationBinder
{
    public override Type BindToType(string assemblyName, string typeName)
    {
        Type typeToDeserialize = null;
        if (!String.IsNullOrEmpty(assemblyName) && !String.IsNullOrEmpty(typeName))
        {
            //get current assembly
            Assembly currentAssembly = Assembly.GetExecutingAssembly();
            assemblyName = currentAssembly.FullName;

            typeToDeserialize = Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));

            if (typeToDeserialize != null && typeToDeserialize.Assembly == currentAssembly && typeToDeserialize.IsSerializable)
            {
                return typeToDeserialize;
            }
        }

        throw new SerializationException(String.Format("Type '{0}' is not a save data type of this assembly.", typeName));
    }
}
