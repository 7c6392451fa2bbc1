/*
 * Plays GUI background music and effect sounds through AudioSources on one lazily created object
 * that survives level loads. GetSoundGo must run before any source is touched, so every play and
 * volume method calls it first. Music uses one source and animation effects another, while
 * ordinary effects share a pool that grows when all its sources are busy. Clips are loaded by name
 * from Resources, and volumes come from the game options.
 */
using UnityEngine;
using System.Collections;

// GUI 배경음과 효과음. 씬이 바뀌어도 남는 "SoundGUI" 오브젝트의 AudioSource 로 재생한다.
public class SoundGUI
{
	public enum PlayBGMType
	{
		LOOP,
	}

	const string BGM_PATH = "GUI/Sound/BGM/";
	const string EFFECT_PATH = "GUI/Sound/Effect/";

	static GameObject	m_SoundGo = null;
	static AudioSource	m_BGMSource = null;
	static AudioSource	m_AniEffectSource = null;
	static ArrayList	m_EffectSourceList = new ArrayList();
	static string		m_strCurrentBGMName = string.Empty;

	static GameObject GetSoundGo()
	{
		// Unity's == treats a destroyed object as null, so a lost object is rebuilt with fresh
		// sources and the pool is emptied.
		if( m_SoundGo == null )
		{
			m_SoundGo = new GameObject("SoundGUI");
			Object.DontDestroyOnLoad(m_SoundGo);

			m_BGMSource = m_SoundGo.AddComponent(typeof(AudioSource)) as AudioSource;
			m_BGMSource.playOnAwake = false;
			m_AniEffectSource = m_SoundGo.AddComponent(typeof(AudioSource)) as AudioSource;
			m_AniEffectSource.playOnAwake = false;
			m_EffectSourceList.Clear();
		}
		return m_SoundGo;
	}

	public static void PlayBGM(string strName, PlayBGMType eType)
	{
		GetSoundGo();

		m_BGMSource.Stop();
		m_BGMSource.clip = Resources.Load(BGM_PATH + strName) as AudioClip;
		m_BGMSource.loop = (eType == PlayBGMType.LOOP);
		m_BGMSource.volume = DataMng.m_GameOption.m_OptionData.BGMVolume;
		m_BGMSource.Play();

		m_strCurrentBGMName = strName;
	}

	public static void StopBGM()
	{
		if( m_BGMSource != null )
			m_BGMSource.Stop();

		m_strCurrentBGMName = string.Empty;
	}

	public static string GetCurrentBGMName()
	{
		return m_strCurrentBGMName;
	}

	public static void SetBGMvolume(float fVolume)
	{
		GetSoundGo();
		m_BGMSource.volume = fVolume;
	}

	public static void PlayEffect(string strName)
	{
		GetSoundGo();

		// 재생이 끝난 소스를 다시 쓰고, 모두 재생중이면 하나 더 붙인다.
		AudioSource pSource = null;
		// The pool never shrinks, so its size equals the most effects that have ever played at
		// once.
		foreach( AudioSource pEffect in m_EffectSourceList )
		{
			if( pEffect.isPlaying == false )
			{
				pSource = pEffect;
				break;
			}
		}

		if( pSource == null )
		{
			pSource = m_SoundGo.AddComponent(typeof(AudioSource)) as AudioSource;
			pSource.playOnAwake = false;
			m_EffectSourceList.Add(pSource);
		}

		PlaySource(pSource, strName);
	}

	// 자동차 교체 같은 연출 효과음 : 한번에 하나만 재생된다.
	public static void PlayAniEffect(string strName)
	{
		GetSoundGo();

		m_AniEffectSource.Stop();
		PlaySource(m_AniEffectSource, strName);
	}

	public static void StopAllEffect()
	{
		// Nothing has been created before the first play; this check also keeps m_AniEffectSource
		// from being null below.
		if( m_SoundGo == null )
			return;

		foreach( AudioSource pEffect in m_EffectSourceList )
		{
			pEffect.Stop();
		}
		m_AniEffectSource.Stop();
	}

	static void PlaySource(AudioSource pSource, string strName)
	{
		pSource.clip = Resources.Load(EFFECT_PATH + strName) as AudioClip;
		pSource.loop = false;
		pSource.volume = DataMng.m_GameOption.m_OptionData.SFXVolume;
		pSource.Play();
	}
}
