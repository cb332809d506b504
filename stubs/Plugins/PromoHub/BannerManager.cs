// Stand-in for PromoHub's BannerManager component: an empty component the game only counts.
using UnityEngine;

public class BannerManager : MonoBehaviour
{
}
