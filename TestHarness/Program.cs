/*
 * Main reads the public properties of a base entity and a derived one that overrides both and
 * marks Prop1 with a [Key] attribute, without using the results. A separate helper writes text
 * into a folder it creates if needed, choosing a numbered file name rather than overwriting.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Reflection;

namespace TestHarness {
    class Program {
        static void Main(string[] args) {
            var properties1 = typeof(EntityBase).GetProperties();
            var properties2 = typeof(DefaultEntity).GetProperties();
        }

        private static void SaveAsFile(string path, string fileName, bool overwriteExisting, string code) {
            if (!Directory.Exists(path)) {
                Directory.CreateDirectory(path);
            }
            string destinationFile = Path.Combine(path, fileName);
            // The counter is raised before first use, so numbering starts at 2: with "report.txt"
            // present, it tries "report(2).txt", then "report(3).txt", until a free name is found.
            if (File.Exists(destinationFile) && !overwriteExisting) {
                int filenameIncrement = 1;
                do {
                    filenameIncrement++;
                    destinationFile = Path.Combine(path, string.Format("{0}({1}){2}",
                        Path.GetFileNameWithoutExtension(fileName), filenameIncrement, Path.GetExtension(fileName)));
                } while (File.Exists(destinationFile));
            }
            Console.WriteLine("Writing {0}", destinationFile);
            File.WriteAllText(destinationFile, code);
        }

    }

    public class EntityBase {
        public virtual int Prop1 { get; set; }
        public virtual int Prop2 { get; set; }
    }

    public class DefaultEntity : EntityBase {
        /// <summary>
        /// These assignments go through the overriding properties, so the derived object's Prop1
        /// and Prop2 start as 1 and 2.
        /// </summary>
        public DefaultEntity() { this.Prop1 = 1; this.Prop2 = 2; }
        [Key]
        public override int Prop1 { get; set; }
        public override int Prop2 { get; set; }
    }
}
