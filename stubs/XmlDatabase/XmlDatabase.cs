// Stand-in for the namespace XmlDatabase (an outside package): ArtifactField and ArtifactForm import it but use
// none of its types. A namespace needs a type to exist in the built stand-ins.
namespace XmlDatabase
{
	static class Package { }
}
