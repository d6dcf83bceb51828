// Stand-in for the namespace DungeonStuff (an outside package): NewAtvice, NewMail, OfflineAttack and OfflineCoin import it but use none of its types.
namespace DungeonStuff
{
}
