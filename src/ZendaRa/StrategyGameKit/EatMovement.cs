/*
 * Base eat state whose isInCycle flag starts false and becomes true when ChangeDetailState is
 * called; subclasses read it to pick a looping clip.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
		public class EatMovement : Movement
		{
				/// <summary>
				/// 是否是精灵动画的状态(进入循环状态）
				/// </summary>
				protected bool isInCycle;

				public EatMovement ()
				{
			
				}

				/// <summary>
				/// 由Character进行调用
				/// </summary>
				public virtual void ChangeDetailState ()
				{
						isInCycle = true;
				}
		}
}
