/// <summary>
/// Pairs a picture string with a hero id for res.facebookHero_dict.
/// </summary>
public class heroFacebookContainer {
	public string picture;
	public string heroId;

	public heroFacebookContainer(string picture, string heroId){
		this.picture = picture;
		this.heroId = heroId;
	}
}
