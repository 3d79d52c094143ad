/*
 * Holds a name, a UIFileType and a UIFileInterfaces value; the empty constructor leaves all three
 * at their defaults.
 */
namespace GALDERO.Observatory {
    internal class UIFile {
        public string Name { get; set; }
        public UIFileType Type { get; set; }
        public UIFileInterfaces Interfaces { get; set; }

        public UIFile() { }

        public UIFile(string name, UIFileType type, UIFileInterfaces interfaces) {
            this.Name = name;
            Type = type;
            Interfaces = interfaces;
        }
    }
}
