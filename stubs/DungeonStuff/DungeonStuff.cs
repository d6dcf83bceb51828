// Stand-in for the namespace DungeonStuff (an outside package): NewAtvice, NewMail, OfflineAttack and OfflineCoin
// import it but use none of its types. A namespace needs a type to exist in the built stand-ins.
namespace DungeonStuff
{
	static class Package { }
}
