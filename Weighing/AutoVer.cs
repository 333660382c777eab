/*
 * Defines AutoVer, a StandardVer whose constructor only forwards its DogVerType, plus helpers that
 * load a method body through MethodLoader and run it by name.
 */
using Weighing;
using Weighing.BLL;
using System.Security.BLL;
using System.Security;
using Yd.WindowsNT;
using Yd;
using System.IO;

namespace Weighing
{
    public class AutoVer : StandardVer
    {

        #region Dog Protect
        // Loader of the protected method bodies that the protector adds to each protected class (stand-in: stubs/Licence/Yd.cs).
        static Stream __DL(int id) => MethodLoader.Load(id);

        /// <summary>
        /// Both values are boxed into an array for Method.Invoke, and args[0] is copied back in
        /// finally, so the ref parameter gets any value the body wrote even when the call throws.
        /// </summary>
        static void __DVT(ref DogVerType type, DogVerType target)
        {
            object[] args = new object[2] { type, target };
            Method method;
            Stream stream;
            method = Method.Get("Weighing.AutoVer", __DL);
            stream = __DL(method._MID);
            try
            {
                method.Invoke(stream, "__DV", args);
            }
            finally
            {
                type = (DogVerType)args[0];
            }
        }

        /// <summary>
        /// Runs a loaded body the same way, with the current instance as its only argument; nothing
        /// comes back.
        /// </summary>
        private void __DV()
        {
            object[] args = new object[] { this };
            Method method = Method.Get("Weighing.AutoVer", __DL);
            method.Invoke(__DL(method._MID), "qi[)'Q^3mq", args);
        }
        #endregion

        public AutoVer(DogVerType dogVerType) : base(dogVerType)
        {
        }

    }
}
