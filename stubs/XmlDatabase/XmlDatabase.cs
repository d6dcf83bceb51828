// Stand-in for the namespace XmlDatabase (an outside package): ArtifactField and ArtifactForm import it but use none of its types.
namespace XmlDatabase
{
}
