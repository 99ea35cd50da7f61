using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Offer shown when the moves ran out: a package of extra moves for a price (with the
	/// original price struck through during a sale), the objectives still open, and the choice to
	/// buy or give up. After a purchase Restart plays the retry and then raises onResumeGame.
	/// </summary>
	public class ExtraMovesView : WireableView, IExtraMovesView
	{
		public event Action onBuyMoves;
		public event Action onContinue;
		public event Action onResumeGame;

		public UILabel titleLabel;
		public UILabel priceLabel;
		public UILabel movesLabel;
		public UILabel originPriceLabel;
		public UILabel discountLabel;
		public GameObject discountNode;
		public ObjectiveCollectionView objectiveIconContainer;
		public float resumeDelay = 1.5f;

		public string titleText { get; set; }

		public override void Refresh()
		{
			gameObject.SetActive(true);
			UnlockUI();
			if (titleLabel != null)
			{
				titleLabel.text = titleText;
			}
		}

		/// <summary>
		/// A price of 0 shows "Free" (the first continue costs nothing).
		/// </summary>
		public void SetPriceAndMoves(int price, int moves, bool isDiscount, string originPrice, string discountStr)
		{
			if (priceLabel != null)
			{
				priceLabel.text = price == 0 ? "Free" : price.ToString();
			}
			if (movesLabel != null)
			{
				movesLabel.text = "+" + moves;
			}
			bool showDiscount = isDiscount && price > 0;
			NGUITools.SetActive(discountNode, showDiscount);
			if (originPriceLabel != null)
			{
				originPriceLabel.text = showDiscount ? originPrice : string.Empty;
			}
			if (discountLabel != null)
			{
				discountLabel.text = showDiscount ? discountStr : string.Empty;
			}
		}

		public void Init(IList<ObjectiveProgress> progress)
		{
			if (objectiveIconContainer != null)
			{
				objectiveIconContainer.InitIcons(progress, false);
			}
		}

		public void Restart()
		{
			if (NGUIMask.CurrentInstance != null)
			{
				NGUIMask.CurrentInstance.LockUI(resumeDelay + 0.5f);
			}
			StartCoroutine(DelayResumeGame());
		}

		public void OnBuyMoves()
		{
			if (onBuyMoves != null && LockUI(2.0f))
			{
				StartCoroutine(DelayInvoke(onBuyMoves, 0));
			}
		}

		public void OnContinue()
		{
			if (onContinue != null && LockUI(2.0f))
			{
				StartCoroutine(DelayInvoke(onContinue, 0));
			}
		}

		private IEnumerator DelayResumeGame()
		{
			yield return new WaitForSeconds(resumeDelay);
			if (onResumeGame != null)
			{
				onResumeGame();
			}
		}
	}
}
