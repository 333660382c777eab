// Stand-in for the licence-protection runtime that AutoVer calls (namespaces Yd and Yd.WindowsNT; the protector
// adds them to a protected build and they are not public). The protector keeps method bodies encrypted and
// decrypts them with a key from the dongle; this stand-in has no dongle and no key, so loading or running a
// protected method always fails with "not authorised". Nothing is decrypted and nothing passes.
using System;
using System.IO;

namespace Yd
{
    /// <summary>Thrown when a protected method is called without a dongle that authorises it.</summary>
    public class NotAuthorisedException : UnauthorizedAccessException
    {
        public NotAuthorisedException(string message) : base(message)
        {
        }
    }

    /// <summary>A protected method: its id and its call through the loader's (encrypted) body.</summary>
    public sealed class Method
    {
        private Method(string typeName, int id)
        {
            TypeName = typeName;
            _MID = id;
        }

        /// <summary>Id of the protected method body.</summary>
        public readonly int _MID;

        public string TypeName { get; }

        /// <summary>Looks up the protected method of a type; the loader gives its body by id.</summary>
        public static Method Get(string typeName, Func<int, Stream> loader)
        {
            if (string.IsNullOrEmpty(typeName)) throw new ArgumentNullException(nameof(typeName));
            if (loader == null) throw new ArgumentNullException(nameof(loader));
            // A stable id per type name (the runtime's table of ids is part of the protected build).
            var id = 17;
            foreach (var c in typeName) id = unchecked(id * 31 + c);
            return new Method(typeName, id & 0x7FFFFFFF);
        }

        /// <summary>Runs the named protected method from its body. Without a dongle there is no key to
        /// decrypt the body: always NotAuthorisedException.</summary>
        public object Invoke(Stream body, string name, object[] args)
        {
            throw new NotAuthorisedException($"{TypeName}.{name}: no dongle, not authorised");
        }
    }
}

namespace Yd.WindowsNT
{
    /// <summary>Loads protected method bodies; needs the dongle's key, which the stand-in never has.</summary>
    public static class MethodLoader
    {
        public static Stream Load(int methodId)
        {
            throw new Yd.NotAuthorisedException($"method {methodId}: no dongle, not authorised");
        }
    }
}

namespace System.Security.BLL
{
    // AutoVer imports this namespace of the protector but uses nothing from it; the type only keeps it in place.
    internal static class NamespaceAnchor
    {
    }
}
