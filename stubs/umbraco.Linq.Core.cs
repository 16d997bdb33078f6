// Stand-in for LINQ to Umbraco (umbraco.Linq.Core): reads published content XML in the legacy schema,
// <node id=".." nodeTypeAlias=".." nodeName=".."><data alias="..">value</data></node>.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace umbraco.Linq.Core
{
    public class DocTypeAttribute : Attribute { }

    public class PropertyAttribute : Attribute { }

    public class UmbracoInfoAttribute : Attribute
    {
        public UmbracoInfoAttribute(string alias) { Alias = alias; }

        public string Alias { get; private set; }
        public string DisplayName { get; set; }
        public bool Mandatory { get; set; }
    }

    public abstract class DocTypeBase : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private XElement node;

        public int Id { get; private set; }
        public string Name { get; set; }

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanging()
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(string.Empty));
        }

        protected void RaisePropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        protected AssociationTree<T> ChildrenOfType<T>() where T : DocTypeBase, new()
        {
            return new AssociationTree<T>(() => node.Elements("node"));
        }

        // A T for each node of T's alias, its [Property] properties set from the data of their alias.
        internal static IEnumerable<T> Load<T>(IEnumerable<XElement> nodes) where T : DocTypeBase, new()
        {
            var properties = typeof(T).GetProperties().Where(p => p.IsDefined(typeof(PropertyAttribute), true)).ToList();
            foreach (var node in nodes.Where(n => (string)n.Attribute("nodeTypeAlias") == Alias(typeof(T))))
            {
                var item = new T { node = node, Id = (int)node.Attribute("id"), Name = (string)node.Attribute("nodeName") };
                foreach (var data in node.Elements("data"))
                {
                    var property = properties.FirstOrDefault(p => Alias(p) == (string)data.Attribute("alias"));
                    if (property != null) property.SetValue(item, Convert.ChangeType(data.Value, property.PropertyType), null);
                }
                yield return item;
            }
        }

        private static string Alias(MemberInfo member)
        {
            return member.GetCustomAttribute<UmbracoInfoAttribute>().Alias;
        }
    }

    // Reads its nodes anew each time it is enumerated.
    public class Tree<T> : IEnumerable<T> where T : DocTypeBase, new()
    {
        private readonly Func<IEnumerable<XElement>> nodes;

        internal Tree(Func<IEnumerable<XElement>> nodes) { this.nodes = nodes; }

        public IEnumerator<T> GetEnumerator() { return DocTypeBase.Load<T>(nodes()).GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class AssociationTree<T> : Tree<T> where T : DocTypeBase, new()
    {
        internal AssociationTree(Func<IEnumerable<XElement>> nodes) : base(nodes) { }
    }

    public abstract class UmbracoDataProvider : IDisposable
    {
        internal abstract XElement LoadContent();

        public abstract void Dispose();
    }

    public class UmbracoDataContext : IDisposable
    {
        private readonly UmbracoDataProvider provider;

        public UmbracoDataContext() : this(new Node.NodeDataProvider()) { }

        public UmbracoDataContext(UmbracoDataProvider provider) { this.provider = provider; }

        protected Tree<T> LoadTree<T>() where T : DocTypeBase, new()
        {
            return new Tree<T>(() => provider.LoadContent().Descendants("node"));
        }

        public void Dispose() { provider.Dispose(); }
    }
}

namespace umbraco.Linq.Core.Node
{
    public class NodeDataProvider : UmbracoDataProvider
    {
        private string xmlPath;

        public NodeDataProvider()
            : this(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data", "umbraco.config"), false) { }

        /// <summary>
        /// newSchemaMode is ignored here, so only the legacy schema is read, unlike LINQ to
        /// Umbraco, which reads the newer schema when it is true.
        /// </summary>
        public NodeDataProvider(string xmlPath, bool newSchemaMode) { this.xmlPath = xmlPath; }

        internal override XElement LoadContent()
        {
            if (xmlPath == null) throw new ObjectDisposedException(GetType().Name);
            return XDocument.Load(xmlPath).Root;
        }

        public override void Dispose() { xmlPath = null; }
    }
}
