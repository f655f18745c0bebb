/*
 * Holds one parsed document: page setup, metadata, and the drawable elements.
 */
namespace printer
{
    class EditorDocument
    {
        internal PaperProperty paper { get; set; }
        internal InfoProperty info { get; set; }
        internal ExpressElement[] view { get; set; }
    }
}
