/*
 * Gives the service interface an implementation that does nothing, plus plain data classes used in
 * its calls. Every method body is empty, so it returns at once, sends nothing and never invokes
 * the callback or action it is given. The four properties are auto-properties that only store what
 * callers assign. Nothing in the class reads or changes them. The data classes only hold values
 * and have no logic.
 */
namespace Pitaya.Services{
	using System;
	using UnityEngine;
	using System.Xml.Serialization;
	using System.Collections.Generic;
	using Newtonsoft.Json;
	using Alsanor.Foundation.Json;
	using Alsanor.Hex4;

	public class HeadlessPitayaService : IPitayaService
	{
		public HeadlessPitayaService ()
		{

		}
		/// <summary>
		/// The getter is private and no member here reads it, so an assigned signal is kept but
		/// never raised.
		/// </summary>
		public ServerCommunicationErrorSignal serverCommunicationErrorSignal{private get;set;}
		public ServerCommunicationSignal serverCommunicationSignal{private get;set;}
		/// <summary>
		/// No method sets this flag, so it keeps whatever value a caller last assigned, false by
		/// default.
		/// </summary>
		public bool isOnCommunication{get;set;}
		/// <summary>
		/// Stays null until a caller assigns it.
		/// </summary>
		public JSONNode activityArray{get;set;}
		public void AssociateWithFacebook (string fb_id)
		{

		}

		/// <summary>
		/// The callback is dropped, so code that continues only inside it never runs.
		/// </summary>
		public void call_api (string query, string uid, RestfulCallback callback = null, Dictionary<string,string> formData = null,bool netScout = false)
		{

		}
		public void shareScreenShot (SocialType socialType, string caption, string url)
		{

		}
		public void shareImage (SocialType socialType, string caption, string url, string imagepath)
		{

		}

		public void getFriendList (FriendType type, RestfulCallback callback = null)
		{

		}

		public void syncFBFriendIds (string fbids)
		{

		}
		public void getRankList (int page, string cur_name, string cur_avatar, int cur_level, int cur_stars, RestfulCallback callback = null)
		{

		}
		public void getSBSBind (string sbs_user_id, RestfulCallback callback = null)
		{

		}
		public void getInviteCode (SocialType socialType,RestfulCallback callback)
		{

		}
		public void inviteShare (SocialType socialType)
		{

		}
		public void addFriendByCode (string inviteCode, RestfulCallback callback = null)
		{

		}
		public void getInviteCount (RestfulCallback callback = null)
		{

		}
		public void addFriendById (string friendID, RestfulCallback callback = null)
		{

		}
		public void searchByCode (string inviteCode, RestfulCallback callback = null)
		{

		}
		public void deleteFriend (string fids, RestfulCallback callback = null)
		{

		}
		public void getLevelScore (int level, int count = 3, RestfulCallback callback = null)
		{

		}
		public void sendMail (string sendType, string fids, int num = 1, RestfulCallback callback = null)
		{

		}
		public void recieveMail (string mail_id, RestfulCallback callback = null)
		{

		}
		public void getMailList (RestfulCallback callback = null)
		{

		}
			
		public void getMailCount (RestfulCallback callback = null)
		{

		}

		public void syncPlayerData (string userName, string avatar, int totalstars, int levels, int current_level, int level_stars, int level_score, int recieve_heart, RestfulCallback callback = null,bool netScout = false)
		{

		}

		public void syncEcnomicLaw (EcnomicLawData data, string source, RestfulCallback callback = null)
		{

		}
			
		/// <summary>
		/// doneAction is never called, so no texture is delivered.
		/// </summary>
		public void loadTextureFile (string localfile, string remoteFile, Action<Texture> doneAction)
		{
			
		}

		public void getFBBind (string fb_id, RestfulCallback callback = null)
		{
			
		}
		public void pushLog (Dictionary<string,string> formData = null)
		{

		}
		public void friendRequest (string friendID, RestfulCallback callback = null)
		{
			
		}
		public void friendAccept (string friendID, RestfulCallback callback = null)
		{
			
		}
		/// <summary>
		/// Callers going through the interface get the interface's default for netScout, not the
		/// true declared here, because C# binds defaults at compile time.
		/// </summary>
		public void pingServer (RestfulCallback callback = null,bool netScout = true)
		{

		}

		public void checkIn(RestfulCallback callback = null,bool netScout = true)
		{
			
		}
		public void getCheckIn(RestfulCallback callback = null,bool netScout = true)
		{
			
		}

		public void getActivitySwitch(RestfulCallback callback = null,bool netScout = true)
		{

		}
	}

	/// <summary>
	/// Each counter is an int field that starts at 0. syncEcnomicLaw ignores any instance passed to
	/// it.
	/// </summary>
	public class EcnomicLawData {
		public int total_gold;
		public int total_free_gold;
		public int total_pay_gold;
		public int total_ruby;
		public int total_free_ruby;
		public int total_pay_ruby;
		public int gold;
		public int free_gold;
		public int pay_gold;
		public int ruby;
		public int free_ruby;
		public int pay_ruby;
	}
	public class FacebookData
	{
		public FacebookData ()
		{

		}

		public string link {
			get;
			set;
		}
		public string picture {
			get;
			set;
		}
	}
	public class CodeData
	{
		public CodeData ()
		{

		}
		public int status {
			get;
			set;
		}
		public int type {
			get;
			set;
		}
		public string content {
			get;
			set;
		}
		public string code {
			get;
			set;
		}
		/// <summary>
		/// Null until assigned; the constructor does not create it.
		/// </summary>
		public FacebookData facebook {
			get;
			set;
		}
	}
}
