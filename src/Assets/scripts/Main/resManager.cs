//reads the game data from the xml files once
public class resManager {
	public resManager(){
		// Parses only while the table is empty, so a later construction reuses it. An empty parse
		// result leaves Count at 0, and the file is read again next time.
		if(res.items_loot.Count == 0) res.items_loot = xmlParser.Instance.LoadLootInfo();
		if(res.monstersDescriptionsText_ENG.Count == 0) res.monstersDescriptionsText_ENG = xmlParser.Instance.LoadMonsterInfo();
	}
}
