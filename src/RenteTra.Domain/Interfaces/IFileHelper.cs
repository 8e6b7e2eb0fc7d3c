/*
 * Declares a single operation that saves an XML element under a file name.
 */
using System.Xml.Linq;

namespace RenteTra.Domain.Interfaces
{
    public interface IFileHelper
    {
        void Save(XElement xml, string fileName);
    }
}
