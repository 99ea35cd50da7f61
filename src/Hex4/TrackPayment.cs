/*
 * Tracks a payment step. The static currentReason is stamped onto the injected payment data, which
 * is sent with user and level data to trackingService. For three steps (server validation true,
 * server validation false and cancellation) it also pushes a flat pay log to pitayaService. That
 * log carries the product, order, SBS user id and price.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Alsanor.Services.SBS;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	public class TrackPayment : TrackBase
	{
		public class TrackPaymentData
		{
			public string step { get; set; }//product_category
			public string st1 { get; set; }//product_id
			public string order_id { get; set; }
			public string ec { get; set; }//error_code
			public string em { get; set; }//error_message
			public string reason { get; set; }
			public float priceJPY { get; set; }
		}

		public const string REASON_MAP = "map";//通过地图购买
		public const string REASON_LIVES = "lives";//通过(生命值"--->體力"), (商店，首页"(生命値)/Empty Hearts" - 体力恢复時的支払い))，(プレイ画面，体力恢复時の支払い)
		public const string REASON_COINS = "coins";//(首页/プレイ画面の「コインが足りません」)，ショップ
		public const string REASON_OUT_OF_MOVE = "out_of_moves";
		public const string REASON_OUT_OF_COIN = "out_of_coins";//没有coin到商店买coin也记入该tag
		public const string REASON_LUCKY_BONUS = "lucky_bonus";//添加掉落item
		public const string REASON_LEVEL_BOOST = "level_boosts";//(游戏进行中看不到的，在提示画面、商店)

		/// <summary>
		/// Being static, this value persists between executions and is read by each of them. It
		/// starts empty and is copied into every payment's reason.
		/// </summary>
		public static string currentReason = String.Empty;
		
		[Inject]
		public TrackPaymentData trackPaymentData { get; set; }
		
		[Inject]
		public Pitaya.Services.IPitayaService pitayaService { get; set; }
		
		public override void Execute()
		{
			//Empty means we don't know where it was initialized
			trackPaymentData.reason = currentReason;
			
			TrackingCall trackingCall = new TrackingCall
			{
				id = TrackingCallId.Payment
			};
			trackingCall.trackPaymentData = trackPaymentData;

			FillUserData(trackingCall);
			FillLevelData(trackingCall);
			
			trackingService.Track(trackingCall);

			// Steps are matched by exact string. Any other step is still tracked above but sends
			// no pay log.
			if(trackPaymentData.step == "product_server_validation_true"){
				Dictionary<string,string> para = new Dictionary<string,string>();
				para["type"] = "pay";
				para["result"] = "SUCCCESS";
				para["product_id"] = trackPaymentData.st1;
				para["order_id"] = trackPaymentData.order_id;
				// The user id is read from the current authentication context when the log is
				// built, not from the payment data.
				para["sbs_user_id"] = Authentication.GetUserContext().user_id;
				// The price is sent in the float's default string form; for example, 120 becomes
				// "120".
				para["price"] = trackPaymentData.priceJPY.ToString();
				pitayaService.pushLog(para);
			}else if(trackPaymentData.step == "product_server_validation_false"){
				Dictionary<string,string> para = new Dictionary<string,string>();
				para["type"] = "pay";
				para["result"] = "FAILURE";
				para["product_id"] = trackPaymentData.st1;
				para["order_id"] = trackPaymentData.order_id;
				para["sbs_user_id"] = Authentication.GetUserContext().user_id;
				para["price"] = trackPaymentData.priceJPY.ToString();
				pitayaService.pushLog(para);

			}else if(trackPaymentData.step == "product_cancelled"){
				Dictionary<string,string> para = new Dictionary<string,string>();
				para["type"] = "pay";
				para["result"] = "CANCELLED";
				para["product_id"] = trackPaymentData.st1;
				para["order_id"] = trackPaymentData.order_id;
				para["sbs_user_id"] = Authentication.GetUserContext().user_id;
				para["price"] = trackPaymentData.priceJPY.ToString();
				pitayaService.pushLog(para);
			}

		}
	}
}
