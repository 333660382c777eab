/*
 * Passes the dog version type to StandardVer and adds no behavior.
 */
using Weighing.Comm;

namespace Weighing.BLL
{
    public class OverloadVer : StandardVer
    {
        public OverloadVer(DogVerType dogVerType) : base(dogVerType)
        {
        }
    }
}
