/// <summary>
/// Name, point value and id of one achievement, as stored in res.ma_description.
/// </summary>
public class miniAchievement {
	public string name;
	public int points;
	public string id;

	public miniAchievement(string name, int points, string id){
		this.name = name;
		this.points = points;
		this.id = id;
	}
}
