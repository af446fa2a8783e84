using System.Runtime.Serialization;

namespace BrareNia
{
    /// <summary>
    /// Base of everything in a plan: a GUID given once at creation and kept by Clone, undo and
    /// redo. The data context is a back reference and is not serialized; DataContext sets it again
    /// after a copy is read.
    /// </summary>
    [DataContract(Namespace = "http://Gaia.Lantavia.com")]
    public abstract class DrawingElement
    {
        [DataMember]
        public string GUID { get; internal set; }

        /// <summary>
        /// Set by the client once the element has been drawn.
        /// </summary>
        public bool HasRender { get; set; }

        public DataContext DataContext { get; internal set; }
    }
}
