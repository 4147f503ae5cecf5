/*
 * Creates one penlight under each position transform on Awake and drives them as a group.
 * SetVisibleCount supports one penlight, index 2, or all six. UpdateColors sorts the chosen color
 * numbers, skips unchanged sets, and spreads up to six colors over the slots with fixed tables.
 * Color numbers start at 1 and index CsySolvario.sPenlightDefaultColor minus one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using solvario.penlight;

namespace solvario.gui
{
	public class CsyGUIPenlightGroup : MonoBehaviour
	{
		//------------------------------------------------------------------
		// 定数
		//------------------------------------------------------------------

		protected static Vector3 VEC_POS_READY = new Vector3(230f, 0f, 0f);
		protected static Vector3 VEC_POS_PLAY = new Vector3(-30f, 0f, 0f);
		
		
		//------------------------------------------------------------------
		// Variables
		//------------------------------------------------------------------		
				
		[SerializeField]
		protected BelvevexGUIPenlight m_penlightPrefab;
		
		[SerializeField]
		protected Transform[] m_position;
		
		[SerializeField]
		protected bool m_autoHideEnabled;
		
		[SerializeField]
		protected float m_autoHideTime;
		

		

		
		// setup
		protected bool m_initialized = false;
		
	
		
		/// <summary>
		/// Equals the number of position transforms, fixed at Init.
		/// </summary>
		protected int m_penlightNum;
		protected BelvevexGUIPenlight[] m_penlight;

		/// <summary>
		/// Either 1 or 6 decides the color layout; other values are stored but treated as the
		/// six-penlight layout.
		/// </summary>
		protected int m_visibleCount;
		protected int m_colorCount;
		/// <summary>
		/// Last applied color numbers, sorted; together with m_colorCount they let UpdateColors
		/// skip a repeat of the same set.
		/// </summary>
		protected List<int> m_colorIdx;
		
		
		//------------------------------------------------------------------
		// Method
		//------------------------------------------------------------------

		
		// Use this for initialization
		public void  Awake()
		{		
			Init();
		}


		
		// 初期化
		protected void Init()
		{
			// Awake and SetVisibleCount both call this; the flag keeps it to one run.
			if(m_initialized) return;
			
			m_penlightNum = m_position.Length;
			m_penlight = new BelvevexGUIPenlight[m_penlightNum];
			for(int i=0; i<m_penlightNum; i++)
			{
				m_penlight[i] = Instantiate(m_penlightPrefab);
				m_penlight[i].Init();
				// Each instance is placed on its anchor with zero local offset and unit scale, and
				// starts white.
				m_penlight[i].transform.parent = m_position[i];
				m_penlight[i].transform.localPosition = Vector3.zero;
				m_penlight[i].transform.localScale = Vector3.one;
				m_penlight[i].SetColor(Color.white);
				m_penlight[i].Reset();
				
			}
			
			// Defaults to all six shown with no colors chosen.
			m_visibleCount = 6;
			
			m_colorIdx = new List<int>(6);
			
			m_initialized = true;
		}


		
		public void SetPause(bool pause)
		{

			for(int i=0; i<m_penlight.Length; i++)
			{
				m_penlight[i].SetPause(pause);
			}

		}
		
		//------------------------------------------------------------------
		// カラー設定
		//------------------------------------------------------------------	
		
		public void SetVisible(bool visible)
		{

			for(int i=0; i<m_penlight.Length; i++)
			{
				m_penlight[i].SetVisible(visible);
			}
		}


			
		// 表示本数設定
		public void SetVisibleCount(int count)
		{
			// Can run before Awake, so it initializes on demand.
			if(!m_initialized) Init();
			
			m_visibleCount = count;
			
			// A count of 1 shows only index 2, and 6 shows all; any other count only logs, leaving
			// visibility unchanged.
			if(count==1)
			{
				for(int i=0; i<m_penlight.Length; i++)
				{
					if(i==2)
					{
						m_penlight[i].SetVisible(true);
						m_penlight[i].Command(BelvevexGUIPenlight.eCommand.WAIT);
					}else{
						m_penlight[i].SetVisible(false);
					}
				}
				
			}else if(count==6)
			{
				for(int i=0; i<m_penlight.Length; i++)
				{
					m_penlight[i].SetVisible(true);
					m_penlight[i].Command(BelvevexGUIPenlight.eCommand.WAIT);
				}
			}else{
				Debug.LogWarning("Unsupported penlight count");
			}
			
			if (m_colorIdx != null) {
				// Zeroing the count forces UpdateColors past its equality check; a copy is passed
				// because UpdateColors clears m_colorIdx before reading its argument. With no
				// colors chosen, the counts are both 0, so nothing is reapplied.
				m_colorCount = 0;	
				UpdateColors(new List<int>(m_colorIdx));
			}

		}
		
		// 照明の色を決める
		public void UpdateColors(List<int> colorIdx)
		{
			// Sorts the caller's list in place, so the same set in any order compares equal.
			colorIdx.Sort();
			
			
			if(colorIdx.Count==m_colorCount)
			{
				
				bool shouldUpdate = false;
				
				
				for(int i=0; i<colorIdx.Count; i++)
				{
					if(m_colorIdx[i] != colorIdx[i])
					{
						shouldUpdate = true;
						break;
					}
				}
				
				if(!shouldUpdate)
				{
					return;
				}
			}
		
			m_colorIdx.Clear();
			
			for(int i=0; i<colorIdx.Count; i++)
			{
				m_colorIdx.Add(colorIdx[i]);
			}
			
			m_colorCount = colorIdx.Count;
			
			
			// An empty set turns every penlight white.
			if(colorIdx.Count == 0)
			{
				for(int i=0; i<m_penlightNum; i++)
				{
					m_penlight[i].SetColor(Color.white);
				}
			}else if(m_visibleCount == 1)
			{
				for(int i=0; i<m_penlightNum; i++)
				{
					m_penlight[i].SetColor(CsySolvario.sPenlightDefaultColor[colorIdx[0]-1]);
				}
			}else{

				// Each table maps slot i to a position in the sorted set. With {2, 4, 5}, slots 0
				// and 1 get color 2, slots 2 and 3 get color 4, and slots 4 and 5 get color 5,
				// which is indices 1, 3 and 4. More than six colors returns with the set stored
				// and the colors unchanged.
				int[] colors;
				
				if(colorIdx.Count==1)
				{
					colors = new int[]{0 ,0, 0, 0, 0, 0};
				}else if(colorIdx.Count == 2)
				{
					colors = new int[]{0, 0, 0, 1, 1, 1};
				}else if(colorIdx.Count == 3)
				{
					colors = new int[]{0, 0, 1, 1, 2, 2};
				}else if(colorIdx.Count == 4)
				{
					colors = new int[]{0, 0, 1, 1, 2, 3};
				}else if(colorIdx.Count == 5)
				{
					colors = new int[]{0, 0, 1, 2, 3, 4};
				}else if(colorIdx.Count == 6)
				{
					colors = new int[]{0, 1, 2, 3, 4, 5};
				}else{
					return;
				}
				for(int i=0; i<m_penlightNum; i++)
				{
					

					Color iromemo = CsySolvario.sPenlightDefaultColor[colorIdx[colors[i]]-1];
					m_penlight[i].SetColor(iromemo);
							
				}
			}
			
		}
		
		// 命令
		public void Command(BelvevexGUIPenlight.eCommand command)
		{
			// Commands before initialization are dropped, since the penlights do not exist yet.
			if(!m_initialized) return;
			
			for(int i=0; i<m_penlight.Length; i++)
			{
				m_penlight[i].Command(command);
			}
		}
	}
}
