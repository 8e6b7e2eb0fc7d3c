/*
 * Writes an XML element to a caller-named file in the drop folder from settings, creating the
 * folder first when missing; a failure there is logged as fatal and rethrown before any save.
 */
using RenteTra.Domain.ExtensionMethods;
using RenteTra.Domain.Interfaces;
using System;
using System.IO;
using System.Xml.Linq;

namespace RenteTra.Infrastructure.Files
{
    public class FileHelper : IFileHelper
    {
        /// <summary>
        /// Saves the XML as fileName under the configured drop folder and overwrites any file
        /// already there.
        /// </summary>
        public void Save(XElement xml, string fileName)
        {
            if (!Directory.Exists(Properties.Settings.Default.DropFolder))
            {
                try
                {
                    this.Log().Info("Drop folder does not exist");
                    Directory.CreateDirectory(Properties.Settings.Default.DropFolder);
                }
                catch (Exception ex)
                {
                    this.Log().Fatal(ex);
                    throw;
                }
            }

            string path = Path.Combine(
                   Properties.Settings.Default.DropFolder,
                     fileName);
            // Errors from the write itself, such as an invalid file name, are neither caught nor
            // logged here.
            xml.Save(path);
        }
    }
}
