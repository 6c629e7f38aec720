using UnityEngine;

public class AGameUtils {

	// The store pages and the feedback address; the publisher sets its own before release.
	public const string MoreAppsUrl = "market://search?q=pub:Publisher";
	public const string RateUsUrl = "market://details?id=com.publisher.flightgame";
	public const string FeedbackMailUrl = "mailto:feedback@publisher.example?subject=Feedback";
	
	public static void moreAppsLink(){
		Application.OpenURL(MoreAppsUrl);
	}
	
	public static void rateUsLink(){
		Application.OpenURL(RateUsUrl);
	}
	
	public static void SendFeedbackMail(){
		Application.OpenURL(FeedbackMailUrl);
	}
}
