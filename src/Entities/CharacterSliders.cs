/*
 * Maps named slider values onto blend-shape weights of every SkinnedMeshRenderer under the object,
 * using a keyframe table loaded from a CSV. Each table row pairs a slider value with a blend-shape
 * weight. For a given slider position, the weight is interpolated between the two rows that
 * bracket it. Update also runs in edit mode and pushes any slider whose value changed since the
 * last check, while Refresh re-applies all sliders. Slider order, and so each slider's index in
 * values, is the order in which names first appear in the table.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Globalization;
using System;
using UnityEngine;

namespace Renlavex.Entities
{
	[ExecuteInEditMode]
	public class CharacterSliders : MonoBehaviour
	{
		/// <summary>
		/// Distinct keeps first-seen order, so values[i] belongs to the i-th distinct name; the
		/// query is re-run on every access.
		/// </summary>
		public IEnumerable<string> sliders { get { return sliderBlendValues.Select(keyframe => keyframe.sliderName).Distinct(); } }

		public string path = "Assets/Models/Characters/BlendSliders.csv";

		public List<SliderBlendValue> sliderBlendValues = new List<SliderBlendValue>();

		/// <summary>
		/// Update handles at most the first 100 sliders.
		/// </summary>
		public float[] values = new float[100];
		/// <summary>
		/// Holds the last applied values, so Update only recomputes sliders that changed.
		/// </summary>
		[HideInInspector] public float[] previousValues = new float[100];

		void Update()
		{
			for (int i = 0; i < Math.Min(values.Length, sliders.Count()); i++)
			{
				if (values[i] != previousValues[i])
				{
					previousValues[i] = values[i];
					CalculateAndSetBlendValues(sliders.ElementAt(i), values[i]);
				}
			}
		}

		public void CalculateAndSetBlendValues(string slider, float sliderValue)
		{
			// Names are distinct, so at most one index matches.
			int sliderIndex = 0;
			for (int i = 0; i < sliders.Count(); i++)
			{
				if (sliders.ElementAt(i) == slider)
				{
					sliderIndex = i;
				}
			}
			values[sliderIndex] = sliderValue;
			foreach (string blendShape in sliderBlendValues.Where(keyFrame => keyFrame.sliderName == slider).Select(keyFrame => keyFrame.blendShape).Distinct())
			{
				foreach (SkinnedMeshRenderer skin in GetComponentsInChildren<SkinnedMeshRenderer>())
				{
					string target = blendShape;
					int blendShapeIndex = skin.sharedMesh.GetBlendShapeIndex(target);
					// For such names, the segment after the last __ is matched by substring
					// against the mesh's shape names. A hit replaces any exact index, and a miss
					// keeps it. For example, Genesis3__Body__Smile searches for the first shape
					// containing Smile.
					if (target.Contains("__") && target.Contains("Genesis3")) //for games to find attributes in different skeletons
					{
						var names = target.Split(new string[] { "__" }, StringSplitOptions.RemoveEmptyEntries);
						var name = names[names.Length - 1];
						for (int i = 0; i < skin.sharedMesh.blendShapeCount; i++)
						{
							if (skin.sharedMesh.GetBlendShapeName(i).Contains(name))
							{
								blendShapeIndex = i; break;
							}
						}
					}
					// Renderers lacking the shape give -1 and are skipped.
					if (blendShapeIndex >= 0)
					{
						// Keyframes for this slider and shape pair, sorted by slider value.
						SliderBlendValue[] blendValues = sliderBlendValues.Where(keyFrame => keyFrame.sliderName == slider && keyFrame.blendShape == blendShape).OrderBy(keyFrame => keyFrame.sliderValue).ToArray();
						float blendValue = 0.0f;
						// A value at or below the first keyframe takes that keyframe's weight, and
						// a value between two keyframes is interpolated. If no pair brackets the
						// value, the loop ends on the last keyframe's weight. With no keyframes
						// the weight is 0. For example, keyframes (0,0) and (1,100) with slider
						// 0.25 give 25.
						for (int i = 0; i < blendValues.Length; i++)
						{
							if (i + 1 >= blendValues.Length)
							{
								blendValue = blendValues[i].blendValue;
							}
							else
							{
								if (i == 0 && sliderValue <= blendValues[i].sliderValue)
								{
									blendValue = blendValues[i].blendValue;
									break;
								}
								else if (blendValues[i].sliderValue <= sliderValue && sliderValue <= blendValues[i + 1].sliderValue)
								{
									blendValue = SliderBlendValue.LerpBlendValue(blendValues[i], blendValues[i + 1], sliderValue);
									break;
								}
							}
						}
						skin.SetBlendShapeWeight(blendShapeIndex, blendValue);
					}
				}
			}
		}

		[Serializable]
		public class SliderBlendValue
		{
			public string sliderName;
			public float sliderValue;
			public string blendShape;
			public float blendValue;

			public SliderBlendValue(string sliderName, float sliderValue, string blendShape, float blendValue)
			{
				this.sliderName = sliderName;
				this.sliderValue = sliderValue;
				this.blendShape = blendShape;
				this.blendValue = blendValue;
			}

			public static float LerpBlendValue(SliderBlendValue a, SliderBlendValue b, float sliderValue)
			{
				// Mathf.Lerp clamps t to 0..1. For example, a=(0.5, 20), b=(1, 60) and slider 0.75
				// give t=0.5 and a weight of 40.
				float t = (sliderValue - a.sliderValue) / (b.sliderValue - a.sliderValue);
				return Mathf.Lerp(a.blendValue, b.blendValue, t);
			}
		}

		public void PopulateValues()
		{
			// Replaces the whole table. Each line's columns are slider name, slider value, blend
			// shape and weight, and numbers are parsed with the invariant culture, so a dot is the
			// decimal separator.
			sliderBlendValues.Clear();
			string[] SliderBlendValues = File.ReadAllLines(path);
			foreach (string line in SliderBlendValues)
			{
				// The comparison is by content, so any later line identical to the header is
				// skipped as well.
				if (line == SliderBlendValues[0]) continue; // Skips first line of the CSV containing headers
				string[] section = line.Split(new char[] { ',' });
				String name = section[0];
				Single s = Convert.ToSingle(section[1], CultureInfo.InvariantCulture);
				// Dots become __, matching the split in CalculateAndSetBlendValues.
				string shape = section[2].Replace(".", "__"); ;
				Single v = Convert.ToSingle(section[3], CultureInfo.InvariantCulture);
				sliderBlendValues.Add(new SliderBlendValue(name, s, shape, v));
			}
		}

		public void Refresh()
		{
			// Re-applies every slider from values without touching previousValues.
			for (int i = 0; i < sliders.Count(); i++)
			{
				CalculateAndSetBlendValues(sliders.ElementAt(i), values[i]);
			}
		}
	}
}
