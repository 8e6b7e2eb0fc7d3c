/*
 * Declares an empty class whose constructor just calls the object base constructor.
 */
namespace RenteTra.Infrastructure.Serialization
{
    public class SerializationHelper
    {
        public SerializationHelper()
            : base()
        {

        }
    }
}
