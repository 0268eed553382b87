using UnityEngine;

/// <summary>
/// A deck of weighted cards: a draw picks a card still in the deck in proportion to its weight.
/// An empty deck is refilled before the next draw.
/// </summary>
public class NoProbabilityDeck
{
	private float[] mProbabilities;
	private bool[] mIsInDeck;
	private int mCount;

	public NoProbabilityDeck(int inCount, float inProbability)
	{
		mProbabilities = new float[inCount];
		mIsInDeck = new bool[inCount];

		for (int i = 0; i < inCount; ++i)
		{
			mProbabilities[i] = inProbability;
		}

		Shuffle();
	}

	public void SetProbability(int inIndex, float inProbability)
	{
		mProbabilities[inIndex] = inProbability;
	}

	public int GetCard(bool inIsRemove)
	{
		if (mCount == 0)
		{
			Shuffle();
		}

		float total = 0f;

		for (int i = 0; i < mProbabilities.Length; ++i)
		{
			if (mIsInDeck[i])
			{
				total += mProbabilities[i];
			}
		}

		float pick = Random.Range(0f, total);
		int card = -1;

		for (int i = 0; i < mProbabilities.Length; ++i)
		{
			if (!mIsInDeck[i])
			{
				continue;
			}

			card = i;

			if (pick < mProbabilities[i])
			{
				break;
			}

			pick -= mProbabilities[i];
		}

		if (inIsRemove)
		{
			mIsInDeck[card] = false;
			--mCount;
		}

		return card;
	}

	/// <summary>
	/// Puts every card back in the deck.
	/// </summary>
	public void Shuffle()
	{
		for (int i = 0; i < mIsInDeck.Length; ++i)
		{
			mIsInDeck[i] = true;
		}

		mCount = mIsInDeck.Length;
	}
}
