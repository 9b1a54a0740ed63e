/*
 * Plain data holder for a user's inventory: powerup counts by type, jewel count, player data, and
 * IDs of owned masks and outfits.
 */
using System.Collections.ObjectModel;
using elsavex.Serialization.Collection;
using TikiTerror.Player;
using TikiTerror.Powerup;

namespace TikiTerror.User
{
	public class UserInventoryVO	
	{
		public SerializableDictionary<PowerupType, int> PowerupInventory;
		public int Jewels;
		public PlayerVO PlayerData;
		public ObservableCollection<uint> MasksOwned;
		public ObservableCollection<uint> OutfitsOwned;
	}
}
