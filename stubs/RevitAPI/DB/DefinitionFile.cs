// Stands in for the host's API (Autodesk.Revit.DB.DefinitionFile, DefinitionGroups, DefinitionGroup, Definitions,
// ExternalDefinitionCreationOptions): the shared parameter file, read and written in the host's text format.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Autodesk.Revit.DB
{
    public class DefinitionFile
    {
        private static readonly Dictionary<ParameterType, string> TypeNames = new Dictionary<ParameterType, string>
        {
            { ParameterType.Text, "TEXT" }, { ParameterType.Integer, "INTEGER" }, { ParameterType.Number, "NUMBER" },
            { ParameterType.Length, "LENGTH" }, { ParameterType.Area, "AREA" }, { ParameterType.Volume, "VOLUME" },
            { ParameterType.Angle, "ANGLE" }, { ParameterType.YesNo, "YESNO" }, { ParameterType.Material, "MATERIAL" },
        };

        internal DefinitionFile(string filename)
        {
            Filename = filename;
            Groups = new DefinitionGroups(this);
            if (File.Exists(filename))
            {
                Read();
            }
        }

        public string Filename { get; }

        public DefinitionGroups Groups { get; }

        private void Read()
        {
            var groupsById = new Dictionary<string, DefinitionGroup>();
            foreach (var line in File.ReadAllLines(Filename))
            {
                var cells = line.Split('\t');
                if (cells[0] == "GROUP" && cells.Length >= 3)
                {
                    groupsById[cells[1]] = Groups.Add(cells[2]);
                }
                else if (cells[0] == "PARAM" && cells.Length >= 7 && groupsById.TryGetValue(cells[5], out var group))
                {
                    var type = TypeNames.FirstOrDefault(t => t.Value == cells[3]).Key;
                    var definition = new ExternalDefinition(cells[2], type == ParameterType.Invalid ? ParameterType.Text : type, Guid.Parse(cells[1]))
                    {
                        Visible = cells[6] == "1",
                        Description = cells.Length > 7 ? cells[7] : string.Empty,
                    };
                    group.Definitions.Add(definition);
                }
            }
        }

        internal void Write()
        {
            var text = new StringBuilder();
            text.AppendLine("# This is a Revit shared parameter file.");
            text.AppendLine("# Do not edit manually.");
            text.AppendLine("*META\tVERSION\tMINVERSION");
            text.AppendLine("META\t2\t1");
            text.AppendLine("*GROUP\tID\tNAME");
            var groups = Groups.ToList();
            for (var i = 0; i < groups.Count; i++)
            {
                text.AppendLine("GROUP\t" + (i + 1) + "\t" + groups[i].Name);
            }
            text.AppendLine("*PARAM\tGUID\tNAME\tDATATYPE\tDATACATEGORY\tGROUP\tVISIBLE\tDESCRIPTION\tUSERMODIFIABLE");
            for (var i = 0; i < groups.Count; i++)
            {
                foreach (ExternalDefinition definition in groups[i].Definitions)
                {
                    var type = TypeNames.TryGetValue(definition.ParameterType, out var name) ? name : "TEXT";
                    text.AppendLine("PARAM\t" + definition.GUID + "\t" + definition.Name + "\t" + type + "\t\t" + (i + 1) + "\t" +
                                    (definition.Visible ? "1" : "0") + "\t" + definition.Description + "\t1");
                }
            }
            File.WriteAllText(Filename, text.ToString());
        }
    }

    public class DefinitionGroups : IEnumerable<DefinitionGroup>
    {
        private readonly DefinitionFile _file;
        private readonly List<DefinitionGroup> _groups = new List<DefinitionGroup>();

        internal DefinitionGroups(DefinitionFile file)
        {
            _file = file;
        }

        public DefinitionGroup get_Item(string name) => _groups.FirstOrDefault(g => g.Name == name);

        public DefinitionGroup Create(string name)
        {
            if (get_Item(name) != null)
            {
                throw new Exceptions.ArgumentException("The group '" + name + "' already exists.");
            }
            var group = Add(name);
            _file.Write();
            return group;
        }

        internal DefinitionGroup Add(string name)
        {
            var group = new DefinitionGroup(_file, name);
            _groups.Add(group);
            return group;
        }

        public IEnumerator<DefinitionGroup> GetEnumerator() => _groups.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class DefinitionGroup
    {
        internal DefinitionGroup(DefinitionFile file, string name)
        {
            Name = name;
            Definitions = new Definitions(file);
        }

        public string Name { get; }

        public Definitions Definitions { get; }
    }

    public class Definitions : IEnumerable<Definition>
    {
        private readonly DefinitionFile _file;
        private readonly List<Definition> _items = new List<Definition>();

        internal Definitions(DefinitionFile file)
        {
            _file = file;
        }

        public Definition get_Item(string name) => _items.FirstOrDefault(d => d.Name == name);

        public Definition Create(ExternalDefinitionCreationOptions option)
        {
            if (get_Item(option.Name) != null)
            {
                throw new Exceptions.ArgumentException("The definition '" + option.Name + "' already exists.");
            }
            var definition = new ExternalDefinition(option.Name, option.Type, option.GUID == Guid.Empty ? Guid.NewGuid() : option.GUID)
            {
                Visible = option.Visible,
                Description = option.Description ?? string.Empty,
            };
            Add(definition);
            _file.Write();
            return definition;
        }

        internal void Add(Definition definition) => _items.Add(definition);

        public IEnumerator<Definition> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ExternalDefinitionCreationOptions
    {
        public ExternalDefinitionCreationOptions(string name, ParameterType type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; set; }

        public ParameterType Type { get; set; }

        public Guid GUID { get; set; }

        public bool Visible { get; set; } = true;

        public string Description { get; set; } = string.Empty;
    }
}
