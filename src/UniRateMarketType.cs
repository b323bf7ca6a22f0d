/*
 * Two store targets; GooglePlay is 0 and so the default.
 */
using UnityEngine;
public enum UniRateMarketType
{
	GooglePlay,
	AmazonAppstore
}
