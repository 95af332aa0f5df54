/*
 * A single callback type that hands its subscriber a shop record.
 */
using UnityEngine;
using com.alrivex.battlecat.data;

namespace com.alrivex.battlecat.data
{
	public delegate void onBuyShopData(ShopData pShopData);
}
