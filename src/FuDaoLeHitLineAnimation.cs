/*
 * Empty subclass of TalviVan.LineAnimationPlayer that inherits all behaviour unchanged.
 */
using EvleRio;
using UnityEngine;

public class FuDaoLeHitLineAnimation : TalviVan.LineAnimationPlayer
{
}
