/*
 * Computes summary statistics for each sensor of a logged product, writing results into the
 * Statistics list that each sensor carries. CalculateStatistics rebuilds that list: fixed entries
 * for the whole log and for the prestart and after-start periods, plus one entry per mark segment.
 * Each reading is passed to AccumulateReading once for every entry it belongs to. That method adds
 * elapsed and excluded time, minimum and maximum, running sums and alert time, and calls
 * RegisterLowAlert, RegisterHighAlert or UpdateAlarmOccurrence to count alarm events.
 * FinalizeStatistic then turns the sums into averages, the exponential mean and standard
 * deviations. CalculateRangeStatistics does the same for one CUSTOM span, reusing the
 * multiAlarmDevice flag that CalculateStatistics cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Devices
{
	/// <summary>
	/// Carries the options chosen at construction and one flag cached per CalculateStatistics call.
	/// All results are written in place into the product's sensor statistics, which is why product
	/// is passed by ref everywhere.
	/// </summary>
	internal class StatisticsCalculator
	{

		/// <summary>
		/// Activation energy divided by a negative constant. AccumulateReading adds exp(factor / T)
		/// with T in Kelvin for every reading, and FinalizeStatistic inverts that sum as factor /
		/// ln(sum / n). With the parameterless constructor it stays zero, so each added term is
		/// exp(0) = 1.
		/// </summary>
		private double mktEnergyFactor;

		/// <summary>
		/// When true, NOTVALIDATED readings add only elapsed and not-validated time, and their
		/// values are left out. When false, their values are accumulated like any other reading.
		/// </summary>
		private bool excludeNotValidated;

		/// <summary>
		/// When true, readings flagged EVENT_PAUSED or SENSOR_DISCONNECT add only elapsed and
		/// paused time, and their values are left out.
		/// </summary>
		private bool excludePaused;

		/// <summary>
		/// When true, no BETWEEN_MARKS entries are built, so the last list entry is always one of
		/// the fixed period entries.
		/// </summary>
		private bool skipMarkStatistics;

		/// <summary>
		/// Set at the start of CalculateStatistics from the device type. It selects the six-alarm
		/// Statistics constructor and the multi-alarm branch of AccumulateReading.
		/// CalculateRangeStatistics does not set it, so it is false there unless
		/// CalculateStatistics ran earlier on this instance.
		/// </summary>
		private bool multiAlarmDevice;

		/// <summary>
		/// Leaves every option false and the energy factor zero.
		/// </summary>
		internal StatisticsCalculator()
		{
		}

		internal StatisticsCalculator(double activationEnergy, bool excludeNotValidatedReadings, bool excludePausedReadings, bool skipMarks)
		{
			this.mktEnergyFactor = Convert.ToDouble(activationEnergy, System.Globalization.CultureInfo.InvariantCulture) / -0.008314399980008602;
			this.excludeNotValidated = excludeNotValidatedReadings;
			this.excludePaused = excludePausedReadings;
			this.skipMarkStatistics = skipMarks;
		}

		/// <summary>
		/// Rebuilds the statistics of every non-null sensor from scratch and returns SUCCESS on
		/// every path. marksStartAfterPrestart moves the first mark segment to the first
		/// after-start reading. useRatedRange selects the rated bounds instead of the limit bounds
		/// for clamping.
		/// </summary>
		internal DraveFen.SDK.DraveFenIO.ERROR_CODES CalculateStatistics(ref DraveFen.SDK.DraveFenIO.ProductInfo product, ref CalibrationReaderBase calibration, DraveFen.SDK.DraveFenIO.SENSOR_SCALE scale, bool marksStartAfterPrestart, bool useRatedRange)
		{
			// Cached here so that AccumulateReading, and later CalculateRangeStatistics, can read
			// it without recomputing it.
			this.multiAlarmDevice = ByteConverter.IsMultiAlarmDevice(product.DeviceType);
			using (List<DraveFen.SDK.DraveFenIO.ProductSensor>.Enumerator enumerator = product.Sensors.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					DraveFen.SDK.DraveFenIO.ProductSensor productSensor = enumerator.Current;
					if (productSensor != null)
					{
						// The list is cleared first, because the fixed entries must sit at indices
						// 0 to 2 and mark entries are appended after them.
						productSensor.Statistics.Clear();
						bool hasReading = false;
						// These are the list positions of the fixed entries, and -1 means the
						// entry is not created. With prestart 0 and started 5, only AFTER_START
						// exists, at 0. With prestart 3 and started 0, only PRE_START exists, at
						// 0. With both counts above zero, ALL, PRE_START and AFTER_START sit at 0,
						// 1 and 2.
						short allIndex = -1;
						short preStartIndex = -1;
						short afterStartIndex = -1;
						if (product.NumPrestartReadings == 0u)
						{
							afterStartIndex = 0;
						}
						if (product.NumStartedReadings == 0u)
						{
							preStartIndex = 0;
						}
						if (product.NumPrestartReadings > 0u && product.NumStartedReadings > 0u)
						{
							allIndex = 0;
							preStartIndex = 1;
							afterStartIndex = 2;
						}
						if (allIndex > -1)
						{
							if (this.multiAlarmDevice)
							{
								// Multi-alarm devices get the constructor that takes 6 and the
								// product's AlertControl array, which is what fills
								// AlarmStatistics for AccumulateReading.
								productSensor.Statistics.Add(new DraveFen.SDK.DraveFenIO.Statistics(scale, DraveFen.SDK.DraveFenIO.STATISTICS_TYPE.ALL, 6, product.AlertControl));
							}
							else
							{
								productSensor.Statistics.Add(new DraveFen.SDK.DraveFenIO.Statistics(scale, DraveFen.SDK.DraveFenIO.STATISTICS_TYPE.ALL));
							}
							// Index Count - 1 is the entry just added. ConfigureStatistic must run
							// before accumulation, because it sets Interval, UserScale and the
							// alert bounds that AccumulateReading reads.
							this.ConfigureStatistic(ref product, productSensor.Statistics.Count - 1, productSensor.Identifier);
							productSensor.Statistics[productSensor.Statistics.Count - 1].StartIndex = 0;
							productSensor.Statistics[productSensor.Statistics.Count - 1].EndIndex = product.Readings.Count - 1;
						}
						if (preStartIndex > -1)
						{
							if (this.multiAlarmDevice)
							{
								productSensor.Statistics.Add(new DraveFen.SDK.DraveFenIO.Statistics(scale, DraveFen.SDK.DraveFenIO.STATISTICS_TYPE.PRE_START, 6, product.AlertControl));
							}
							else
							{
								productSensor.Statistics.Add(new DraveFen.SDK.DraveFenIO.Statistics(scale, DraveFen.SDK.DraveFenIO.STATISTICS_TYPE.PRE_START));
							}
							this.ConfigureStatistic(ref product, productSensor.Statistics.Count - 1, productSensor.Identifier);
							productSensor.Statistics[productSensor.Statistics.Count - 1].StartIndex = 0;
							// Prestart readings are the first NumPrestartReadings entries of
							// Readings, so with 4 of them the span is 0 to 3.
							productSensor.Statistics[productSensor.Statistics.Count - 1].EndIndex = (int)(product.NumPrestartReadings - 1u);
						}
						if (afterStartIndex > -1)
						{
							if (this.multiAlarmDevice)
							{
								productSensor.Statistics.Add(new DraveFen.SDK.DraveFenIO.Statistics(scale, DraveFen.SDK.DraveFenIO.STATISTICS_TYPE.AFTER_START, 6, product.AlertControl));
							}
							else
							{
								productSensor.Statistics.Add(new DraveFen.SDK.DraveFenIO.Statistics(scale, DraveFen.SDK.DraveFenIO.STATISTICS_TYPE.AFTER_START));
							}
							this.ConfigureStatistic(ref product, productSensor.Statistics.Count - 1, productSensor.Identifier);
							// After-start begins right after prestart. With 4 prestart readings
							// and 10 readings in all, it covers 4 to 9.
							productSensor.Statistics[productSensor.Statistics.Count - 1].StartIndex = (int)product.NumPrestartReadings;
							productSensor.Statistics[productSensor.Statistics.Count - 1].EndIndex = product.Readings.Count - 1;
						}
						// The first mark segment opens at this reading even when the reading is
						// not marked. Readings before it belong to no segment.
						int firstMarkIndex = marksStartAfterPrestart ? ((int)product.NumPrestartReadings) : 0;
						for (int i = 0; i < product.Readings.Count; i++)
						{
							bool paused;
							// Pause and disconnect are treated alike, and both count as paused
							// only when excludePaused is set.
							if (this.excludePaused && product.Readings[i].ReadingAttributes[(int)productSensor.Identifier].HasFlag(DraveFen.SDK.DraveFenIO.READING_ATTRIBUTES.EVENT_PAUSED))
							{
								paused = true;
							}
							else
							{
								paused = (this.excludePaused && product.Readings[i].ReadingAttributes[(int)productSensor.Identifier].HasFlag(DraveFen.SDK.DraveFenIO.READING_ATTRIBUTES.SENSOR_DISCONNECT));
							}
							bool notValidated = this.excludeNotValidated && product.Readings[i].ReadingAttributes[(int)productSensor.Identifier].HasFlag(DraveFen.SDK.DraveFenIO.READING_ATTRIBUTES.NOTVALIDATED);
							// INVALID is honoured regardless of the options, and AccumulateReading
							// drops the value of such a reading after adding its time.
							bool invalid = product.Readings[i].ReadingAttributes[(int)productSensor.Identifier].HasFlag(DraveFen.SDK.DraveFenIO.READING_ATTRIBUTES.INVALID);
							// Opens a new segment at firstMarkIndex and at every marked reading,
							// then closes the previous segment one reading earlier. With marks at
							// 3 and 7, firstMarkIndex 0 and 10 readings, the segments are 0 to 2,
							// 3 to 6 and 7 to 9. A marked first reading opens only one segment.
							if (!this.skipMarkStatistics && (i == firstMarkIndex || product.Readings[i].ReadingAttributes[(int)productSensor.Identifier].HasFlag(DraveFen.SDK.DraveFenIO.READING_ATTRIBUTES.EVENT_MARKED)))
							{
								if (this.multiAlarmDevice)
								{
									productSensor.Statistics.Add(new DraveFen.SDK.DraveFenIO.Statistics(scale, DraveFen.SDK.DraveFenIO.STATISTICS_TYPE.BETWEEN_MARKS, 6, product.AlertControl));
								}
								else
								{
									productSensor.Statistics.Add(new DraveFen.SDK.DraveFenIO.Statistics(scale, DraveFen.SDK.DraveFenIO.STATISTICS_TYPE.BETWEEN_MARKS));
								}
								this.ConfigureStatistic(ref product, productSensor.Statistics.Count - 1, productSensor.Identifier);
								productSensor.Statistics[productSensor.Statistics.Count - 1].StartIndex = i;
								// The type check keeps a fixed period entry from having its
								// EndIndex overwritten when the first segment opens.
								if (productSensor.Statistics.Count > 2 && productSensor.Statistics[productSensor.Statistics.Count - 2].Type == DraveFen.SDK.DraveFenIO.STATISTICS_TYPE.BETWEEN_MARKS)
								{
									productSensor.Statistics[productSensor.Statistics.Count - 2].EndIndex = i - 1;
								}
							}
							// Closes the segment still open at the last reading so that its span
							// ends there.
							if (!this.skipMarkStatistics && i == product.Readings.Count - 1 && productSensor.Statistics[productSensor.Statistics.Count - 1].Type == DraveFen.SDK.DraveFenIO.STATISTICS_TYPE.BETWEEN_MARKS)
							{
								productSensor.Statistics[productSensor.Statistics.Count - 1].EndIndex = i;
							}
							// This is never set true here, so every reading counts a full Interval
							// / 1000 seconds.
							bool halfInterval = false;
							bool outOfRange = false;
							// This is computed regardless of excludePaused. It only stops
							// out-of-range flags and drives the time-only branch below.
							bool pausedOrDisconnected = product.Readings[i].ReadingAttributes[(int)productSensor.Identifier].HasFlag(DraveFen.SDK.DraveFenIO.READING_ATTRIBUTES.EVENT_PAUSED) || product.Readings[i].ReadingAttributes[(int)productSensor.Identifier].HasFlag(DraveFen.SDK.DraveFenIO.READING_ATTRIBUTES.SENSOR_DISCONNECT);
							double value = product.Readings[i].Reading[(int)productSensor.Identifier];
							// Only NaN readings of TRED devices go to the time-only branch. Every
							// other reading, NaN included, is accumulated.
							if (product.DeviceModel != DraveFen.SDK.DraveFenIO.DEVICE_TYPE.TRED || !double.IsNaN(value))
							{
								// Once any reading reaches accumulation, hasReading stays true for
								// this sensor. Otherwise every entry gets NaN results after
								// finalising.
								hasReading = true;
								// An out-of-bounds value is clamped to the bound and flagged
								// unless the sensor was paused or disconnected. With UpperLimit
								// 80, a reading of 85 becomes 80 and outOfRange is true.
								if (useRatedRange)
								{
									if (value > product.Sensors[(int)productSensor.Identifier].UpperRated)
									{
										value = product.Sensors[(int)productSensor.Identifier].UpperRated;
										outOfRange = !pausedOrDisconnected;
									}
									if (value < product.Sensors[(int)productSensor.Identifier].LowerRated)
									{
										value = product.Sensors[(int)productSensor.Identifier].LowerRated;
										outOfRange = !pausedOrDisconnected;
									}
								}
								else
								{
									if (value > product.Sensors[(int)productSensor.Identifier].UpperLimit)
									{
										value = product.Sensors[(int)productSensor.Identifier].UpperLimit;
										outOfRange = !pausedOrDisconnected;
									}
									if (value < product.Sensors[(int)productSensor.Identifier].LowerLimit)
									{
										value = product.Sensors[(int)productSensor.Identifier].LowerLimit;
										outOfRange = !pausedOrDisconnected;
									}
								}
								// For USRIC devices other than USRIC4P the clamped value is
								// replaced by the raw reading. For them the clamp above only
								// decides outOfRange.
								if (product.DeviceModel == DraveFen.SDK.DraveFenIO.DEVICE_TYPE.USRIC && product.DeviceType != DraveFen.SDK.DraveFenIO.DEVICE_TYPE.USRIC4P)
								{
									value = product.Readings[i].UsricRaw[(int)productSensor.Identifier];
								}
								// 0 means a model other than TRID or TRED. 1 means the reading
								// carries no alert flag, and 2 means it carries one. The flags are
								// read from attribute index 0 for every sensor. AccumulateReading
								// counts state 1 as within specs whatever the value.
								byte alertState = 0;
								if (product.DeviceModel == DraveFen.SDK.DraveFenIO.DEVICE_TYPE.TRID || product.DeviceModel == DraveFen.SDK.DraveFenIO.DEVICE_TYPE.TRED)
								{
									if (product.Readings[i].ReadingAttributes[0].HasFlag(DraveFen.SDK.DraveFenIO.READING_ATTRIBUTES.ABOVEALERT) || product.Readings[i].ReadingAttributes[0].HasFlag(DraveFen.SDK.DraveFenIO.READING_ATTRIBUTES.BELOWALERT))
									{
										alertState = 2;
									}
									else
									{
										alertState = 1;
									}
								}
								// A reading is fed to ALL, to the open mark segment and to its own
								// period entry. OutOfRange is only ever set true here, never
								// cleared.
								if (allIndex > -1)
								{
									if (outOfRange)
									{
										product.Sensors[(int)productSensor.Identifier].Statistics[(int)allIndex].OutOfRange = outOfRange;
									}
									// The uint prestart count is widened through ulong to long so
									// that it can be compared with the int index. The result tells
									// AccumulateReading whether the reading is a prestart reading.
									this.AccumulateReading(ref product, ref calibration, productSensor.Identifier, (int)allIndex, halfInterval, value, productSensor.MeasurementUnits, product.Readings[i].TimeStamp, notValidated, paused, invalid, i < (long)((ulong)product.NumPrestartReadings), alertState);
								}
								// Mark entries are appended after the fixed ones, so the open
								// segment is always the last list entry.
								if (!this.skipMarkStatistics && i >= firstMarkIndex)
								{
									if (outOfRange)
									{
										product.Sensors[(int)productSensor.Identifier].Statistics[productSensor.Statistics.Count - 1].OutOfRange = outOfRange;
									}
									this.AccumulateReading(ref product, ref calibration, productSensor.Identifier, productSensor.Statistics.Count - 1, halfInterval, value, productSensor.MeasurementUnits, product.Readings[i].TimeStamp, notValidated, paused, invalid, i < (long)((ulong)product.NumPrestartReadings), alertState);
								}
								if (i < (long)((ulong)product.NumPrestartReadings) && preStartIndex > -1)
								{
									if (outOfRange)
									{
										product.Sensors[(int)productSensor.Identifier].Statistics[(int)preStartIndex].OutOfRange = outOfRange;
									}
									this.AccumulateReading(ref product, ref calibration, productSensor.Identifier, (int)preStartIndex, halfInterval, value, productSensor.MeasurementUnits, product.Readings[i].TimeStamp, notValidated, paused, invalid, i < (long)((ulong)product.NumPrestartReadings), alertState);
								}
								if (i >= (long)((ulong)product.NumPrestartReadings) && afterStartIndex > -1)
								{
									if (outOfRange)
									{
										product.Sensors[(int)productSensor.Identifier].Statistics[(int)afterStartIndex].OutOfRange = outOfRange;
									}
									this.AccumulateReading(ref product, ref calibration, productSensor.Identifier, (int)afterStartIndex, halfInterval, value, productSensor.MeasurementUnits, product.Readings[i].TimeStamp, notValidated, paused, invalid, i < (long)((ulong)product.NumPrestartReadings), alertState);
								}
							}
							else
							{
								// Skips the reading when no period entry covers it, for example a
								// prestart reading when PRE_START was not created.
								if (!(i >= (long)((ulong)product.NumPrestartReadings) && afterStartIndex > -1) && (i >= (long)((ulong)product.NumPrestartReadings) || preStartIndex <= -1))
								{
									continue;
								}
								// The NaN reading adds only time spans to its period entry and to
								// the related entries. No value is added and NumSamples does not
								// change.
								short periodIndex = afterStartIndex;
								if (i < (long)((ulong)product.NumPrestartReadings) && preStartIndex > -1)
								{
									periodIndex = preStartIndex;
								}
								// Interval is in milliseconds and is divided as an integer, so
								// 30000 gives 30 seconds and 1500 gives 1.
								int seconds = (int)(product.Sensors[(int)productSensor.Identifier].Statistics[(int)periodIndex].Interval / 1000u);
								product.Sensors[(int)productSensor.Identifier].Statistics[(int)periodIndex].ElapsedTime += seconds;
								if (pausedOrDisconnected)
								{
									product.Sensors[(int)productSensor.Identifier].Statistics[(int)periodIndex].PausedTimeSpan += seconds;
									if (allIndex > -1)
									{
										product.Sensors[(int)productSensor.Identifier].Statistics[(int)allIndex].PausedTimeSpan += seconds;
									}
									// Count - 1 is the last list entry, which is the open mark
									// segment when segments are being built.
									if (i >= firstMarkIndex)
									{
										product.Sensors[(int)productSensor.Identifier].Statistics[productSensor.Statistics.Count - 1].PausedTimeSpan += seconds;
									}
								}
								if (invalid)
								{
									product.Sensors[(int)productSensor.Identifier].Statistics[(int)periodIndex].InvalidTimeSpan += seconds;
									if (allIndex > -1)
									{
										product.Sensors[(int)productSensor.Identifier].Statistics[(int)allIndex].InvalidTimeSpan += seconds;
									}
									if (i >= firstMarkIndex)
									{
										product.Sensors[(int)productSensor.Identifier].Statistics[productSensor.Statistics.Count - 1].InvalidTimeSpan += seconds;
									}
								}
								// Not-validated time is recorded in this branch only when
								// excludeNotValidated is false. When it is true, the reading adds
								// no not-validated time here.
								if (!this.excludeNotValidated && product.Readings[i].ReadingAttributes[(int)productSensor.Identifier].HasFlag(DraveFen.SDK.DraveFenIO.READING_ATTRIBUTES.NOTVALIDATED))
								{
									product.Sensors[(int)productSensor.Identifier].Statistics[(int)periodIndex].NotValidatedTimeSpan += seconds;
									if (allIndex > -1)
									{
										product.Sensors[(int)productSensor.Identifier].Statistics[(int)allIndex].NotValidatedTimeSpan += seconds;
									}
									if (i >= firstMarkIndex)
									{
										product.Sensors[(int)productSensor.Identifier].Statistics[productSensor.Statistics.Count - 1].NotValidatedTimeSpan += seconds;
									}
								}
							}
						}
						// With no marks after firstMarkIndex, the lone segment runs from there to
						// the last reading. That span repeats a period entry's span, so the
						// segment is dropped. It is always the last entry, so RemoveAt(Count - 1)
						// removes it.
						if (productSensor.Statistics.Count > 1)
						{
							uint markCount = 0u;
							for (int j = 0; j < productSensor.Statistics.Count; j++)
							{
								if (productSensor.Statistics[j].Type == DraveFen.SDK.DraveFenIO.STATISTICS_TYPE.BETWEEN_MARKS)
								{
									markCount += 1u;
								}
							}
							if (markCount == 1u)
							{
								productSensor.Statistics.RemoveAt(productSensor.Statistics.Count - 1);
							}
						}
						// Finalising runs after the removal, so only entries that remain are
						// averaged.
						for (int k = 0; k < productSensor.Statistics.Count; k++)
						{
							this.FinalizeStatistic(ref product, productSensor.Identifier, k, useRatedRange);
							if (!hasReading)
							{
								productSensor.Statistics[k].Average = double.NaN;
								productSensor.Statistics[k].MKT = double.NaN;
								productSensor.Statistics[k].StandDevSampleBased = double.NaN;
								productSensor.Statistics[k].StandDevPopulationBased = double.NaN;
							}
						}
					}
				}
			}
			return DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS;
		}

		/// <summary>
		/// Adds one CUSTOM entry per sensor covering the readings from startIndex to endIndex
		/// inclusive, so 2 and 5 give four readings. It returns ERROR_RETRIEVING_LOGS when the log
		/// is empty and PARAMETER_OUT_OF_RANGE for a reversed or out-of-bounds span. Unlike
		/// CalculateStatistics it has no NaN branch, and it builds no mark or period entries.
		/// </summary>
		internal DraveFen.SDK.DraveFenIO.ERROR_CODES CalculateRangeStatistics(ref DraveFen.SDK.DraveFenIO.ProductInfo product, ref CalibrationReaderBase calibration, DraveFen.SDK.DraveFenIO.SENSOR_SCALE scale, int startIndex, int endIndex, bool useRatedRange)
		{
			if (product.NumOfReadings == 0u)
			{
				return DraveFen.SDK.DraveFenIO.ERROR_CODES.ERROR_RETRIEVING_LOGS;
			}
			if (startIndex > endIndex || startIndex < 0 || endIndex >= (long)((ulong)product.NumOfReadings))
			{
				return DraveFen.SDK.DraveFenIO.ERROR_CODES.PARAMETER_OUT_OF_RANGE;
			}
			int endExclusive = endIndex + 1;
			using (List<DraveFen.SDK.DraveFenIO.ProductSensor>.Enumerator enumerator = product.Sensors.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					DraveFen.SDK.DraveFenIO.ProductSensor productSensor = enumerator.Current;
					// Drops earlier CUSTOM entries, which always sit at the end of the list, so
					// that each call leaves exactly one.
					while (productSensor.Statistics[productSensor.Statistics.Count - 1].Type == DraveFen.SDK.DraveFenIO.STATISTICS_TYPE.CUSTOM)
					{
						productSensor.Statistics.RemoveAt(productSensor.Statistics.Count - 1);
					}
					if (this.multiAlarmDevice)
					{
						productSensor.Statistics.Add(new DraveFen.SDK.DraveFenIO.Statistics(scale, DraveFen.SDK.DraveFenIO.STATISTICS_TYPE.CUSTOM, 6, product.AlertControl));
					}
					else
					{
						productSensor.Statistics.Add(new DraveFen.SDK.DraveFenIO.Statistics(scale, DraveFen.SDK.DraveFenIO.STATISTICS_TYPE.CUSTOM));
					}
					this.ConfigureStatistic(ref product, productSensor.Statistics.Count - 1, productSensor.Identifier);
					productSensor.Statistics[productSensor.Statistics.Count - 1].StartIndex = startIndex;
					productSensor.Statistics[productSensor.Statistics.Count - 1].EndIndex = endIndex;
					// This stays false, so each reading counts a full interval.
					bool halfInterval = false;
					for (int i = startIndex; i < endExclusive; i++)
					{
						bool paused;
						if (this.excludePaused && product.Readings[i].ReadingAttributes[(int)productSensor.Identifier].HasFlag(DraveFen.SDK.DraveFenIO.READING_ATTRIBUTES.EVENT_PAUSED))
						{
							paused = true;
						}
						else
						{
							paused = (this.excludePaused && product.Readings[i].ReadingAttributes[(int)productSensor.Identifier].HasFlag(DraveFen.SDK.DraveFenIO.READING_ATTRIBUTES.SENSOR_DISCONNECT));
						}
						bool notValidated = this.excludeNotValidated && product.Readings[i].ReadingAttributes[(int)productSensor.Identifier].HasFlag(DraveFen.SDK.DraveFenIO.READING_ATTRIBUTES.NOTVALIDATED);
						bool invalid = product.Readings[i].ReadingAttributes[(int)productSensor.Identifier].HasFlag(DraveFen.SDK.DraveFenIO.READING_ATTRIBUTES.INVALID);
						double value = product.Readings[i].Reading[(int)productSensor.Identifier];
						bool pausedOrDisconnected = product.Readings[i].ReadingAttributes[(int)productSensor.Identifier].HasFlag(DraveFen.SDK.DraveFenIO.READING_ATTRIBUTES.EVENT_PAUSED) || product.Readings[i].ReadingAttributes[(int)productSensor.Identifier].HasFlag(DraveFen.SDK.DraveFenIO.READING_ATTRIBUTES.SENSOR_DISCONNECT);
						// Here OutOfRange is assigned rather than only raised. A later
						// out-of-range reading taken while paused or disconnected sets it back to
						// false.
						if (useRatedRange)
						{
							if (value > product.Sensors[(int)productSensor.Identifier].UpperRated)
							{
								value = product.Sensors[(int)productSensor.Identifier].UpperRated;
								productSensor.Statistics[productSensor.Statistics.Count - 1].OutOfRange = !pausedOrDisconnected;
							}
							if (value < product.Sensors[(int)productSensor.Identifier].LowerRated)
							{
								value = product.Sensors[(int)productSensor.Identifier].LowerRated;
								productSensor.Statistics[productSensor.Statistics.Count - 1].OutOfRange = !pausedOrDisconnected;
							}
						}
						else
						{
							if (value > product.Sensors[(int)productSensor.Identifier].UpperLimit)
							{
								value = product.Sensors[(int)productSensor.Identifier].UpperLimit;
								productSensor.Statistics[productSensor.Statistics.Count - 1].OutOfRange = !pausedOrDisconnected;
							}
							if (value < product.Sensors[(int)productSensor.Identifier].LowerLimit)
							{
								value = product.Sensors[(int)productSensor.Identifier].LowerLimit;
								productSensor.Statistics[productSensor.Statistics.Count - 1].OutOfRange = !pausedOrDisconnected;
							}
						}
						// For USRIC devices other than USRIC4P, the raw reading is clamped against
						// the bounds multiplied by 80. With UpperLimit 50, a raw value of 4100
						// becomes 4000.
						if (product.DeviceModel == DraveFen.SDK.DraveFenIO.DEVICE_TYPE.USRIC && product.DeviceType != DraveFen.SDK.DraveFenIO.DEVICE_TYPE.USRIC4P)
						{
							value = product.Readings[i].UsricRaw[(int)productSensor.Identifier];
							if (useRatedRange)
							{
								if (value > product.Sensors[(int)productSensor.Identifier].UpperRated * 80.0)
								{
									value = product.Sensors[(int)productSensor.Identifier].UpperRated * 80.0;
								}
								if (value < product.Sensors[(int)productSensor.Identifier].LowerRated * 80.0)
								{
									value = product.Sensors[(int)productSensor.Identifier].LowerRated * 80.0;
								}
							}
							else
							{
								if (value > product.Sensors[(int)productSensor.Identifier].UpperLimit * 80.0)
								{
									value = product.Sensors[(int)productSensor.Identifier].UpperLimit * 80.0;
								}
								if (value < product.Sensors[(int)productSensor.Identifier].LowerLimit * 80.0)
								{
									value = product.Sensors[(int)productSensor.Identifier].LowerLimit * 80.0;
								}
							}
						}
						byte alertState = 0;
						if (product.DeviceModel == DraveFen.SDK.DraveFenIO.DEVICE_TYPE.TRID || product.DeviceModel == DraveFen.SDK.DraveFenIO.DEVICE_TYPE.TRED)
						{
							if (product.Readings[i].ReadingAttributes[0].HasFlag(DraveFen.SDK.DraveFenIO.READING_ATTRIBUTES.ABOVEALERT) || product.Readings[i].ReadingAttributes[0].HasFlag(DraveFen.SDK.DraveFenIO.READING_ATTRIBUTES.BELOWALERT))
							{
								alertState = 2;
							}
							else
							{
								alertState = 1;
							}
						}
						// The CUSTOM entry is the last list entry at this point, so Count - 1
						// addresses it.
						this.AccumulateReading(ref product, ref calibration, productSensor.Identifier, productSensor.Statistics.Count - 1, halfInterval, value, productSensor.MeasurementUnits, product.Readings[i].TimeStamp, notValidated, paused, invalid, i < (long)((ulong)product.NumPrestartReadings), alertState);
					}
					// Only the new CUSTOM entry is finalised. The entries made by
					// CalculateStatistics keep their results.
					this.FinalizeStatistic(ref product, productSensor.Identifier, productSensor.Statistics.Count - 1, useRatedRange);
				}
			}
			return DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS;
		}

		/// <summary>
		/// Copies the sensor's scale, its rated range, its alert bounds and the log interval into
		/// one statistics entry. For devices that are not multi-alarm, it also sets how many
		/// out-of-alert readings raise an event. In each Consecutive and NonConsecutive pair, -1
		/// marks the alert as disabled, 0 marks that rule unused, and n is the count at which
		/// RegisterLowAlert or RegisterHighAlert fires.
		/// </summary>
		internal void ConfigureStatistic(ref DraveFen.SDK.DraveFenIO.ProductInfo product, int statisticIndex, ushort sensorId)
		{
			// The version is used only to decide delayFlagsApply.
			double version = ByteConverter.GetVersionNumber(product.Version);
			product.Sensors[(int)sensorId].Statistics[statisticIndex].Scale = product.Sensors[(int)sensorId].MeasurementUnits;
			// A UserScale other than the three temperature scales or humidity is replaced by the
			// sensor's own units. The range and alert conversions below then leave the values as
			// they are.
			if (product.Sensors[(int)sensorId].Statistics[statisticIndex].UserScale != DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS && product.Sensors[(int)sensorId].Statistics[statisticIndex].UserScale != DraveFen.SDK.DraveFenIO.SENSOR_SCALE.FAHRENHEIT && product.Sensors[(int)sensorId].Statistics[statisticIndex].UserScale != DraveFen.SDK.DraveFenIO.SENSOR_SCALE.KELVIN && product.Sensors[(int)sensorId].Statistics[statisticIndex].UserScale != DraveFen.SDK.DraveFenIO.SENSOR_SCALE.HUMIDITY)
			{
				product.Sensors[(int)sensorId].Statistics[statisticIndex].UserScale = product.Sensors[(int)sensorId].Statistics[statisticIndex].Scale;
			}
			product.Sensors[(int)sensorId].Statistics[statisticIndex].RangeMin = SensorMath.ConvertTemperature(product.Sensors[(int)sensorId].LowerRated, product.Sensors[(int)sensorId].Statistics[statisticIndex].Scale, product.Sensors[(int)sensorId].Statistics[statisticIndex].UserScale, 1);
			product.Sensors[(int)sensorId].Statistics[statisticIndex].RangeMax = SensorMath.ConvertTemperature(product.Sensors[(int)sensorId].UpperRated, product.Sensors[(int)sensorId].Statistics[statisticIndex].Scale, product.Sensors[(int)sensorId].Statistics[statisticIndex].UserScale, 1);
			product.Sensors[(int)sensorId].Statistics[statisticIndex].AlertMin = SensorMath.ConvertTemperature(product.Sensors[(int)sensorId].LowerAlert, product.Sensors[(int)sensorId].Statistics[statisticIndex].Scale, product.Sensors[(int)sensorId].Statistics[statisticIndex].UserScale, 1);
			product.Sensors[(int)sensorId].Statistics[statisticIndex].AlertMax = SensorMath.ConvertTemperature(product.Sensors[(int)sensorId].UpperAlert, product.Sensors[(int)sensorId].Statistics[statisticIndex].Scale, product.Sensors[(int)sensorId].Statistics[statisticIndex].UserScale, 1);
			product.Sensors[(int)sensorId].Statistics[statisticIndex].Interval = product.LogInterval;
			// Multi-alarm devices stop here, because their thresholds come from calibration and
			// AlertControl inside AccumulateReading.
			if (ByteConverter.IsMultiAlarmDevice(product.DeviceType))
			{
				return;
			}
			DraveFen.SDK.DraveFenIO.ProductSensor sensor = product.Sensors[(int)sensorId];
			DraveFen.SDK.DraveFenIO.Statistics statistics = sensor.Statistics[statisticIndex];
			// Only firmware versions 1.4 to 1.9 inclusive honour the per-direction delay flags.
			// Outside that range both rules are filled in regardless of the flags.
			bool delayFlagsApply = version >= 1.4 && version <= 1.9;
			// These models take product-level settings: index 1 of AlertControl and AlertDelay for
			// the low alert, and index 0 for the high alert.
			if (product.DeviceModel == DraveFen.SDK.DraveFenIO.DEVICE_TYPE.TRED || product.DeviceModel == DraveFen.SDK.DraveFenIO.DEVICE_TYPE.TRID || product.DeviceModel == DraveFen.SDK.DraveFenIO.DEVICE_TYPE.USRIC || product.DeviceModel == DraveFen.SDK.DraveFenIO.DEVICE_TYPE.IS0TAG)
			{
				DraveFen.SDK.DraveFenIO.ALERT_CONTROL lowControl = product.AlertControl[1];
				if (lowControl.HasFlag(DraveFen.SDK.DraveFenIO.ALERT_CONTROL.ENABLE_ALERT))
				{
					if (lowControl.HasFlag(DraveFen.SDK.DraveFenIO.ALERT_CONTROL.ENABLE_DELAY) && lowControl.HasFlag(DraveFen.SDK.DraveFenIO.ALERT_CONTROL.DELAY_TYPE_CONSEC))
					{
						// A delay d becomes d + 1 readings when d is above 0, so a delay of 3
						// needs 4 readings. A delay of 0 stays 0 and is then turned into 1 by the
						// check below.
						statistics.LowConsecutive = product.AlertDelay[1] + ((product.AlertDelay[1] > 0) ? 1 : 0);
					}
					else if (lowControl.HasFlag(DraveFen.SDK.DraveFenIO.ALERT_CONTROL.ENABLE_DELAY))
					{
						statistics.LowNonConsecutive = product.AlertDelay[1] + ((product.AlertDelay[1] > 0) ? 1 : 0);
					}
					// If neither rule received a count, both become 1, so the first reading below
					// the alert raises an event.
					if (statistics.LowConsecutive == 0 && statistics.LowNonConsecutive == 0)
					{
						statistics.LowConsecutive = (statistics.LowNonConsecutive = 1);
					}
				}
				else
				{
					// A disabled alert sets both counts to -1.
					statistics.LowConsecutive = (statistics.LowNonConsecutive = -1);
				}
				DraveFen.SDK.DraveFenIO.ALERT_CONTROL highControl = product.AlertControl[0];
				if (highControl.HasFlag(DraveFen.SDK.DraveFenIO.ALERT_CONTROL.ENABLE_ALERT))
				{
					if (highControl.HasFlag(DraveFen.SDK.DraveFenIO.ALERT_CONTROL.ENABLE_DELAY) && highControl.HasFlag(DraveFen.SDK.DraveFenIO.ALERT_CONTROL.DELAY_TYPE_CONSEC))
					{
						statistics.HighConsecutive = product.AlertDelay[0] + ((product.AlertDelay[0] > 0) ? 1 : 0);
					}
					else if (highControl.HasFlag(DraveFen.SDK.DraveFenIO.ALERT_CONTROL.ENABLE_DELAY))
					{
						statistics.HighNonConsecutive = product.AlertDelay[0] + ((product.AlertDelay[0] > 0) ? 1 : 0);
					}
					if (statistics.HighConsecutive == 0 && statistics.HighNonConsecutive == 0)
					{
						statistics.HighConsecutive = (statistics.HighNonConsecutive = 1);
					}
				}
				else
				{
					statistics.HighConsecutive = (statistics.HighNonConsecutive = -1);
				}
			}
			else
			{
				if (sensor.SensorFlags.HasFlag(DraveFen.SDK.DraveFenIO.SENSOR_FLAGS.LO_ALERT_TRIGGER))
				{
					// On these models the low delay always adds one, so a delay of 0 gives 1 and a
					// delay of 2 gives 3. The high side below adds one only to a positive delay.
					if (sensor.SensorFlags.HasFlag(DraveFen.SDK.DraveFenIO.SENSOR_FLAGS.CONSEC_ALERT_LOWER) || !delayFlagsApply)
					{
						statistics.LowConsecutive = sensor.ConsecutiveAlertDelay + 1;
					}
					if (sensor.SensorFlags.HasFlag(DraveFen.SDK.DraveFenIO.SENSOR_FLAGS.ACCUM_ALERT_LOWER) || !delayFlagsApply)
					{
						statistics.LowNonConsecutive = sensor.NonConsecutiveAlertDelay + 1;
					}
					// Both rules at zero become 1. Equal counts keep only the non-consecutive
					// rule. A larger consecutive count zeroes the non-consecutive rule. For
					// example, 4 and 3 leave only the rule of 4 consecutive readings, while 2 and
					// 5 keep both.
					if (statistics.LowConsecutive == 0 && statistics.LowNonConsecutive == 0)
					{
						statistics.LowConsecutive = (statistics.LowNonConsecutive = 1);
					}
					else if (statistics.LowConsecutive == statistics.LowNonConsecutive)
					{
						statistics.LowConsecutive = 0;
					}
					else if (statistics.LowConsecutive > statistics.LowNonConsecutive)
					{
						statistics.LowNonConsecutive = 0;
					}
				}
				else
				{
					statistics.LowConsecutive = (statistics.LowNonConsecutive = -1);
				}
				if (sensor.SensorFlags.HasFlag(DraveFen.SDK.DraveFenIO.SENSOR_FLAGS.HI_ALERT_TRIGGER))
				{
					if (sensor.SensorFlags.HasFlag(DraveFen.SDK.DraveFenIO.SENSOR_FLAGS.CONSEC_ALERT_UPPER) || !delayFlagsApply)
					{
						statistics.HighConsecutive = sensor.ConsecutiveAlertDelay + ((sensor.ConsecutiveAlertDelay > 0) ? 1 : 0);
					}
					if (sensor.SensorFlags.HasFlag(DraveFen.SDK.DraveFenIO.SENSOR_FLAGS.ACCUM_ALERT_UPPER) || !delayFlagsApply)
					{
						statistics.HighNonConsecutive = sensor.NonConsecutiveAlertDelay + ((sensor.NonConsecutiveAlertDelay > 0) ? 1 : 0);
					}
					// Same reduction as on the low side. With delays 0 and 0, both counts start at
					// 0 here and become 1.
					if (statistics.HighConsecutive == 0 && statistics.HighNonConsecutive == 0)
					{
						statistics.HighConsecutive = (statistics.HighNonConsecutive = 1);
					}
					else if (statistics.HighConsecutive == statistics.HighNonConsecutive)
					{
						statistics.HighConsecutive = 0;
					}
					else if (statistics.HighConsecutive > statistics.HighNonConsecutive)
					{
						statistics.HighNonConsecutive = 0;
					}
				}
				else
				{
					statistics.HighConsecutive = (statistics.HighNonConsecutive = -1);
				}
			}
		}

		/// <summary>
		/// Adds one reading to one entry. Elapsed, not-validated and paused time are added first.
		/// Invalid, paused or not-validated readings then return without touching values or
		/// NumSamples. Otherwise the reading is converted to the user scale, added to the minimum,
		/// maximum, sum and exponential sum, and classified against the alert bounds before
		/// NumSamples is incremented.
		/// </summary>
		internal void AccumulateReading(ref DraveFen.SDK.DraveFenIO.ProductInfo product, ref CalibrationReaderBase calibration, int sensorIndex, int statisticIndex, bool halfInterval, double reading, DraveFen.SDK.DraveFenIO.SENSOR_SCALE readingScale, DateTime timeStamp, bool notValidated, bool paused, bool invalid, bool isPrestart, byte alertState)
		{
			int seconds = (int)(product.Sensors[sensorIndex].Statistics[statisticIndex].Interval / 1000u);
			if (halfInterval)
			{
				// A half interval halves the time counted, so 30000 ms gives 15 seconds.
				seconds = (int)(product.Sensors[sensorIndex].Statistics[statisticIndex].Interval / 2000u);
			}
			product.Sensors[sensorIndex].Statistics[statisticIndex].ElapsedTime += seconds;
			if (notValidated)
			{
				product.Sensors[sensorIndex].Statistics[statisticIndex].NotValidatedTimeSpan += seconds;
			}
			if (paused)
			{
				product.Sensors[sensorIndex].Statistics[statisticIndex].PausedTimeSpan += seconds;
			}
			if (invalid)
			{
				product.Sensors[sensorIndex].Statistics[statisticIndex].InvalidTimeSpan += seconds;
				// An invalid reading adds its invalid time and leaves, after any paused or
				// not-validated time has already been added.
				return;
			}
			if (paused || notValidated)
			{
				return;
			}
			double value = 0.0;
			// For USRIC devices other than USRIC4P, the reading is the raw value, and it is used
			// again below for the raw threshold comparisons.
			int raw = (int)Math.Round(reading);
			double exactValue = 0.0;
			if (product.DeviceModel != DraveFen.SDK.DraveFenIO.DEVICE_TYPE.USRIC || product.DeviceType == DraveFen.SDK.DraveFenIO.DEVICE_TYPE.USRIC4P)
			{
				// The conversion keeps three decimals, and the result is then rounded to one, so
				// min, max and average all use one decimal.
				value = Math.Round(SensorMath.ConvertTemperature(reading, readingScale, product.Sensors[sensorIndex].Statistics[statisticIndex].UserScale, 3), 1);
			}
			else if (readingScale != DraveFen.SDK.DraveFenIO.SENSOR_SCALE.FAHRENHEIT)
			{
				// Raw 1000 gives 1004 >> 3 = 125, so value is 12.5, and exactValue is 1000 / 80 =
				// 12.5. For scales other than Kelvin, value is not converted to the user scale.
				// For Kelvin, the rounded value is treated as Celsius and converted.
				raw += 4;
				value = (raw >> 3) / 10.0;
				raw = (int)Math.Round(reading);
				exactValue = raw / 80.0;
				if (readingScale == DraveFen.SDK.DraveFenIO.SENSOR_SCALE.KELVIN)
				{
					exactValue = SensorMath.ConvertTemperature(value, DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS, product.Sensors[sensorIndex].Statistics[statisticIndex].UserScale, 3);
					value = Math.Round(exactValue, 1);
				}
			}
			else
			{
				// Raw 1000 gives 18000 + 25600 + 40 = 43640, so exactValue is 54.55. Integer
				// division gives 43640 / 80 = 545, so value is 54.5.
				raw *= 18;
				raw += 25600;
				raw += 40;
				if (raw < 0)
				{
					raw -= 80;
				}
				exactValue = raw / 800.0;
				value = raw / 80 / 10.0;
			}
			// raw is reset because the Fahrenheit path scaled it. The raw alarm comparisons below
			// need the unscaled rounded reading.
			raw = (int)Math.Round(reading);
			if (product.Sensors[sensorIndex].Statistics[statisticIndex].Lowest > value)
			{
				product.Sensors[sensorIndex].Statistics[statisticIndex].Lowest = value;
				product.Sensors[sensorIndex].Statistics[statisticIndex].LowestDateTime = timeStamp;
			}
			if (product.Sensors[sensorIndex].Statistics[statisticIndex].Highest < value)
			{
				product.Sensors[sensorIndex].Statistics[statisticIndex].Highest = value;
				product.Sensors[sensorIndex].Statistics[statisticIndex].HighestDateTime = timeStamp;
			}
			DraveFen.SDK.DraveFenIO.Statistics statistics = product.Sensors[sensorIndex].Statistics[statisticIndex];
			// Average holds the running sum until FinalizeStatistic divides it by NumSamples.
			statistics.Average += value;
			// Humidity is left out of the exponential sum. USRIC devices other than USRIC4P use
			// the unrounded exactValue in place of the one-decimal value.
			if (product.Sensors[sensorIndex].Statistics[statisticIndex].UserScale != DraveFen.SDK.DraveFenIO.SENSOR_SCALE.HUMIDITY)
			{
				double mktValue = value;
				if (product.DeviceModel == DraveFen.SDK.DraveFenIO.DEVICE_TYPE.USRIC && product.DeviceType != DraveFen.SDK.DraveFenIO.DEVICE_TYPE.USRIC4P)
				{
					mktValue = exactValue;
				}
				DraveFen.SDK.DraveFenIO.Statistics statistics2 = product.Sensors[sensorIndex].Statistics[statisticIndex];
				statistics2.MKT += Math.Exp(this.mktEnergyFactor / SensorMath.ConvertTemperature(mktValue, product.Sensors[sensorIndex].Statistics[statisticIndex].UserScale, DraveFen.SDK.DraveFenIO.SENSOR_SCALE.KELVIN, 3));
			}
			// Standard devices compare the converted value with AlertMin and AlertMax in the user
			// scale, and a value equal to a bound counts as beyond it. Degree-minutes add distance
			// times minutes, so with AlertMax 8, a value of 9.5 and 300 seconds, 1.5 × 5 = 7.5 is
			// added.
			if (product.DeviceModel != DraveFen.SDK.DraveFenIO.DEVICE_TYPE.USRIC || product.DeviceType == DraveFen.SDK.DraveFenIO.DEVICE_TYPE.USRIC4P)
			{
				if (alertState != 1)
				{
					if (value <= product.Sensors[sensorIndex].Statistics[statisticIndex].AlertMin)
					{
						// Moving below the alert clears the high run, so a later high alert starts
						// its consecutive count again.
						product.Sensors[sensorIndex].Statistics[statisticIndex].HighConsecutiveCount = 0;
						DraveFen.SDK.DraveFenIO.Statistics statistics3 = product.Sensors[sensorIndex].Statistics[statisticIndex];
						statistics3.BelowAlert += seconds;
						DraveFen.SDK.DraveFenIO.Statistics statistics4 = product.Sensors[sensorIndex].Statistics[statisticIndex];
						statistics4.DegreeMinutesBelow += (product.Sensors[sensorIndex].Statistics[statisticIndex].AlertMin - value) * ((double)seconds / 60.0);
						// Prestart readings still add alert time and degree-minutes, but they
						// never count toward alarm events.
						if (!isPrestart)
						{
							this.RegisterLowAlert(ref product, sensorIndex, statisticIndex, timeStamp);
						}
					}
					else if (value >= product.Sensors[sensorIndex].Statistics[statisticIndex].AlertMax)
					{
						product.Sensors[sensorIndex].Statistics[statisticIndex].LowConsecutiveCount = 0;
						DraveFen.SDK.DraveFenIO.Statistics statistics5 = product.Sensors[sensorIndex].Statistics[statisticIndex];
						statistics5.AboveAlert += seconds;
						DraveFen.SDK.DraveFenIO.Statistics statistics6 = product.Sensors[sensorIndex].Statistics[statisticIndex];
						statistics6.DegreeMinutesAbove += (value - product.Sensors[sensorIndex].Statistics[statisticIndex].AlertMax) * ((double)seconds / 60.0);
						if (!isPrestart)
						{
							this.RegisterHighAlert(ref product, sensorIndex, statisticIndex, timeStamp);
						}
					}
					else
					{
						product.Sensors[sensorIndex].Statistics[statisticIndex].HighConsecutiveCount = 0;
						product.Sensors[sensorIndex].Statistics[statisticIndex].LowConsecutiveCount = 0;
						DraveFen.SDK.DraveFenIO.Statistics statistics7 = product.Sensors[sensorIndex].Statistics[statisticIndex];
						statistics7.WithinSpecs += seconds;
						product.Sensors[sensorIndex].Statistics[statisticIndex].PrevBelow = (product.Sensors[sensorIndex].Statistics[statisticIndex].PrevAbove = false);
					}
				}
				else
				{
					product.Sensors[sensorIndex].Statistics[statisticIndex].HighConsecutiveCount = 0;
					product.Sensors[sensorIndex].Statistics[statisticIndex].LowConsecutiveCount = 0;
					DraveFen.SDK.DraveFenIO.Statistics statistics8 = product.Sensors[sensorIndex].Statistics[statisticIndex];
					statistics8.WithinSpecs += seconds;
					product.Sensors[sensorIndex].Statistics[statisticIndex].PrevBelow = (product.Sensors[sensorIndex].Statistics[statisticIndex].PrevAbove = false);
				}
			}
			else if (this.multiAlarmDevice)
			{
				bool inAlarm = false;
				for (int i = 0; i < product.AlertControl.Length; i++)
				{
					DraveFen.SDK.DraveFenIO.ALERT_CONTROL alertControl = product.AlertControl[i];
					int alarmLevel = calibration.USricRawAlerts[i];
					if (sensorIndex == 1)
					{
						alertControl = product.AlertControl2[i];
						alarmLevel = calibration.USricRawAlerts2[i];
					}
					if (alertControl.HasFlag(DraveFen.SDK.DraveFenIO.ALERT_CONTROL.UPPER_ALARM))
					{
						if (raw >= alarmLevel)
						{
							inAlarm = true;
							if (alertControl.HasFlag(DraveFen.SDK.DraveFenIO.ALERT_CONTROL.ENABLE_ALERT))
							{
								// This call must come before the PreviousIsAlarm assignment below,
								// because it reads the state left by the previous reading.
								this.UpdateAlarmOccurrence(ref product, ref calibration, sensorIndex, statisticIndex, i, timeStamp);
							}
							DraveFen.SDK.DraveFenIO.Statistics statistics9 = product.Sensors[sensorIndex].Statistics[statisticIndex];
							statistics9.AlarmStatistics[i].TimeInAlert += seconds;
							product.Sensors[sensorIndex].Statistics[statisticIndex].AlarmStatistics[i].PreviousIsAlarm = true;
							int difference = raw - alarmLevel;
							if (readingScale == DraveFen.SDK.DraveFenIO.SENSOR_SCALE.FAHRENHEIT)
							{
								// The difference is scaled by 18 for Fahrenheit and by 10
								// otherwise, then divided by 800. A raw value of 1040 against a
								// level of 1000 in Celsius gives 400 / 800 = 0.5, times 5 minutes
								// = 2.5.
								difference *= 18;
							}
							else
							{
								difference *= 10;
							}
							DraveFen.SDK.DraveFenIO.Statistics statistics10 = product.Sensors[sensorIndex].Statistics[statisticIndex];
							statistics10.AlarmStatistics[i].DegreeMinutesAlert += difference / 800.0 * ((double)seconds / 60.0);
						}
						else
						{
							// Leaving the alarm resets only the consecutive count.
							// NonConsecutiveCount keeps growing across the whole entry.
							product.Sensors[sensorIndex].Statistics[statisticIndex].AlarmStatistics[i].ConsecutiveCount = 0;
							product.Sensors[sensorIndex].Statistics[statisticIndex].AlarmStatistics[i].PreviousIsAlarm = false;
						}
					}
					else if (raw <= alarmLevel)
					{
						inAlarm = true;
						if (alertControl.HasFlag(DraveFen.SDK.DraveFenIO.ALERT_CONTROL.ENABLE_ALERT))
						{
							this.UpdateAlarmOccurrence(ref product, ref calibration, sensorIndex, statisticIndex, i, timeStamp);
						}
						DraveFen.SDK.DraveFenIO.Statistics statistics11 = product.Sensors[sensorIndex].Statistics[statisticIndex];
						statistics11.AlarmStatistics[i].TimeInAlert += seconds;
						product.Sensors[sensorIndex].Statistics[statisticIndex].AlarmStatistics[i].PreviousIsAlarm = true;
						int difference2 = alarmLevel - raw;
						if (readingScale == DraveFen.SDK.DraveFenIO.SENSOR_SCALE.FAHRENHEIT)
						{
							difference2 *= 18;
						}
						else
						{
							difference2 *= 10;
						}
						DraveFen.SDK.DraveFenIO.Statistics statistics12 = product.Sensors[sensorIndex].Statistics[statisticIndex];
						statistics12.AlarmStatistics[i].DegreeMinutesAlert += difference2 / 800.0 * ((double)seconds / 60.0);
					}
					else
					{
						product.Sensors[sensorIndex].Statistics[statisticIndex].AlarmStatistics[i].ConsecutiveCount = 0;
						product.Sensors[sensorIndex].Statistics[statisticIndex].AlarmStatistics[i].PreviousIsAlarm = false;
					}
				}
				if (!inAlarm)
				{
					DraveFen.SDK.DraveFenIO.Statistics statistics13 = product.Sensors[sensorIndex].Statistics[statisticIndex];
					statistics13.WithinSpecs += seconds;
				}
			}
			else if (raw <= calibration.UsricRawLow)
			{
				product.Sensors[sensorIndex].Statistics[statisticIndex].HighConsecutiveCount = 0;
				DraveFen.SDK.DraveFenIO.Statistics statistics14 = product.Sensors[sensorIndex].Statistics[statisticIndex];
				statistics14.BelowAlert += seconds;
				int difference3 = calibration.UsricRawLow - raw;
				if (readingScale == DraveFen.SDK.DraveFenIO.SENSOR_SCALE.FAHRENHEIT)
				{
					difference3 *= 18;
				}
				else
				{
					difference3 *= 10;
				}
				DraveFen.SDK.DraveFenIO.Statistics statistics15 = product.Sensors[sensorIndex].Statistics[statisticIndex];
				statistics15.DegreeMinutesBelow += difference3 / 800.0 * ((double)seconds / 60.0);
				if (!isPrestart)
				{
					this.RegisterLowAlert(ref product, sensorIndex, statisticIndex, timeStamp);
				}
			}
			else if (raw >= calibration.UsricRawHigh)
			{
				product.Sensors[sensorIndex].Statistics[statisticIndex].LowConsecutiveCount = 0;
				DraveFen.SDK.DraveFenIO.Statistics statistics16 = product.Sensors[sensorIndex].Statistics[statisticIndex];
				statistics16.AboveAlert += seconds;
				int difference4 = raw - calibration.UsricRawHigh;
				if (readingScale == DraveFen.SDK.DraveFenIO.SENSOR_SCALE.FAHRENHEIT)
				{
					difference4 *= 18;
				}
				else
				{
					difference4 *= 10;
				}
				DraveFen.SDK.DraveFenIO.Statistics statistics17 = product.Sensors[sensorIndex].Statistics[statisticIndex];
				statistics17.DegreeMinutesAbove += difference4 / 800.0 * ((double)seconds / 60.0);
				if (!isPrestart)
				{
					this.RegisterHighAlert(ref product, sensorIndex, statisticIndex, timeStamp);
				}
			}
			else
			{
				product.Sensors[sensorIndex].Statistics[statisticIndex].HighConsecutiveCount = 0;
				product.Sensors[sensorIndex].Statistics[statisticIndex].LowConsecutiveCount = 0;
				DraveFen.SDK.DraveFenIO.Statistics statistics18 = product.Sensors[sensorIndex].Statistics[statisticIndex];
				statistics18.WithinSpecs += seconds;
				product.Sensors[sensorIndex].Statistics[statisticIndex].PrevBelow = (product.Sensors[sensorIndex].Statistics[statisticIndex].PrevAbove = false);
			}
			// Only readings whose values were accumulated are counted, and FinalizeStatistic and
			// CalculateStandardDeviation divide by this count.
			product.Sensors[sensorIndex].Statistics[statisticIndex].NumSamples += 1;
		}

		/// <summary>
		/// Counts alarm occurrences for one alarm level. With a consecutive delay d, the count is
		/// read before it is incremented, so an occurrence falls on the (d + 1)th reading in a row:
		/// with d = 2, on the third. A non-consecutive delay fires once, when the running total
		/// reaches d. Without a delay, each move into alarm counts once. The first occurrence
		/// records its time.
		/// </summary>
		private void UpdateAlarmOccurrence(ref DraveFen.SDK.DraveFenIO.ProductInfo product, ref CalibrationReaderBase calibration, int sensorIndex, int statisticIndex, int alarmIndex, DateTime timeStamp)
		{
			DraveFen.SDK.DraveFenIO.ALERT_CONTROL alertControl = product.AlertControl[alarmIndex];
			ushort delay = product.AlertDelay[alarmIndex];
			int occurancesBefore = product.Sensors[sensorIndex].Statistics[statisticIndex].AlarmStatistics[alarmIndex].Occurances;
			if (sensorIndex == 1)
			{
				alertControl = product.AlertControl2[alarmIndex];
				delay = product.AlertDelay2[alarmIndex];
			}
			if (alertControl.HasFlag(DraveFen.SDK.DraveFenIO.ALERT_CONTROL.ENABLE_DELAY))
			{
				if (alertControl.HasFlag(DraveFen.SDK.DraveFenIO.ALERT_CONTROL.DELAY_TYPE_CONSEC))
				{
					if (product.Sensors[sensorIndex].Statistics[statisticIndex].AlarmStatistics[alarmIndex].ConsecutiveCount == (int)delay)
					{
						product.Sensors[sensorIndex].Statistics[statisticIndex].AlarmStatistics[alarmIndex].Occurances++;
					}
				}
				else if (product.Sensors[sensorIndex].Statistics[statisticIndex].AlarmStatistics[alarmIndex].NonConsecutiveCount == (int)delay)
				{
					product.Sensors[sensorIndex].Statistics[statisticIndex].AlarmStatistics[alarmIndex].Occurances++;
				}
			}
			else if (!product.Sensors[sensorIndex].Statistics[statisticIndex].AlarmStatistics[alarmIndex].PreviousIsAlarm)
			{
				product.Sensors[sensorIndex].Statistics[statisticIndex].AlarmStatistics[alarmIndex].Occurances++;
			}
			// occurancesBefore makes sure the time is recorded only on the step from zero to one.
			if (product.Sensors[sensorIndex].Statistics[statisticIndex].AlarmStatistics[alarmIndex].Occurances == 1u && occurancesBefore == 0)
			{
				product.Sensors[sensorIndex].Statistics[statisticIndex].AlarmStatistics[alarmIndex].AlarmTriggered = timeStamp;
			}
			product.Sensors[sensorIndex].Statistics[statisticIndex].AlarmStatistics[alarmIndex].PreviousIsAlarm = true;
			product.Sensors[sensorIndex].Statistics[statisticIndex].AlarmStatistics[alarmIndex].ConsecutiveCount++;
			product.Sensors[sensorIndex].Statistics[statisticIndex].AlarmStatistics[alarmIndex].NonConsecutiveCount++;
		}

		/// <summary>
		/// The non-consecutive count rises on every call. The consecutive count rises while
		/// readings stay below the alert, or when it is zero. An event fires when either count
		/// equals its nonzero requirement, so with a requirement of 3, the third reading fires and
		/// the fourth does not. IS0TAG devices cap the event count at 1, but the first-trigger time
		/// is kept.
		/// </summary>
		private void RegisterLowAlert(ref DraveFen.SDK.DraveFenIO.ProductInfo product, int sensorIndex, int statisticIndex, DateTime timeStamp)
		{
			product.Sensors[sensorIndex].Statistics[statisticIndex].LowNonConsecutiveCount += 1;
			if (product.Sensors[sensorIndex].Statistics[statisticIndex].PrevBelow || product.Sensors[sensorIndex].Statistics[statisticIndex].LowConsecutiveCount == 0u)
			{
				product.Sensors[sensorIndex].Statistics[statisticIndex].LowConsecutiveCount += 1;
			}
			else
			{
				product.Sensors[sensorIndex].Statistics[statisticIndex].LowConsecutiveCount = 0;
			}
			if ((product.Sensors[sensorIndex].Statistics[statisticIndex].LowConsecutiveCount == (uint)product.Sensors[sensorIndex].Statistics[statisticIndex].LowConsecutive && product.Sensors[sensorIndex].Statistics[statisticIndex].LowConsecutive != 0) || (product.Sensors[sensorIndex].Statistics[statisticIndex].LowNonConsecutiveCount == (uint)product.Sensors[sensorIndex].Statistics[statisticIndex].LowNonConsecutive && product.Sensors[sensorIndex].Statistics[statisticIndex].LowNonConsecutive != 0))
			{
				product.Sensors[sensorIndex].Statistics[statisticIndex].LowAlarmEventsCount += 1;
				if (product.Sensors[sensorIndex].Statistics[statisticIndex].LowAlarmEventsCount == 1u)
				{
					product.Sensors[sensorIndex].Statistics[statisticIndex].LowAlarmTriggered = timeStamp;
				}
				if (product.DeviceModel == DraveFen.SDK.DraveFenIO.DEVICE_TYPE.IS0TAG && product.Sensors[sensorIndex].Statistics[statisticIndex].LowAlarmEventsCount > 1u)
				{
					product.Sensors[sensorIndex].Statistics[statisticIndex].LowAlarmEventsCount = 1;
				}
			}
			// This is cleared again by within-spec readings, which lets the next run of low
			// readings count from zero.
			product.Sensors[sensorIndex].Statistics[statisticIndex].PrevBelow = true;
		}

		/// <summary>
		/// Mirror of RegisterLowAlert for readings at or above the alert maximum, using the high
		/// counters and PrevAbove.
		/// </summary>
		private void RegisterHighAlert(ref DraveFen.SDK.DraveFenIO.ProductInfo product, int sensorIndex, int statisticIndex, DateTime timeStamp)
		{
			product.Sensors[sensorIndex].Statistics[statisticIndex].HighNonConsecutiveCount += 1;
			if (product.Sensors[sensorIndex].Statistics[statisticIndex].PrevAbove || product.Sensors[sensorIndex].Statistics[statisticIndex].HighConsecutiveCount == 0u)
			{
				product.Sensors[sensorIndex].Statistics[statisticIndex].HighConsecutiveCount += 1;
			}
			else
			{
				product.Sensors[sensorIndex].Statistics[statisticIndex].HighConsecutiveCount = 0;
			}
			if ((product.Sensors[sensorIndex].Statistics[statisticIndex].HighConsecutiveCount == (uint)product.Sensors[sensorIndex].Statistics[statisticIndex].HighConsecutive && product.Sensors[sensorIndex].Statistics[statisticIndex].HighConsecutive != 0) || (product.Sensors[sensorIndex].Statistics[statisticIndex].HighNonConsecutiveCount == (uint)product.Sensors[sensorIndex].Statistics[statisticIndex].HighNonConsecutive && product.Sensors[sensorIndex].Statistics[statisticIndex].HighNonConsecutive != 0))
			{
				product.Sensors[sensorIndex].Statistics[statisticIndex].HighAlarmEventsCount += 1;
				if (product.Sensors[sensorIndex].Statistics[statisticIndex].HighAlarmEventsCount == 1u)
				{
					product.Sensors[sensorIndex].Statistics[statisticIndex].HighAlarmTriggered = timeStamp;
				}
				if (product.DeviceModel == DraveFen.SDK.DraveFenIO.DEVICE_TYPE.IS0TAG && product.Sensors[sensorIndex].Statistics[statisticIndex].HighAlarmEventsCount > 1u)
				{
					product.Sensors[sensorIndex].Statistics[statisticIndex].HighAlarmEventsCount = 1;
				}
			}
			product.Sensors[sensorIndex].Statistics[statisticIndex].PrevAbove = true;
		}

		/// <summary>
		/// Does nothing when no sample was accumulated, which leaves the sums in place.
		/// CalculateStatistics then sets NaN when the sensor had no readings at all. Otherwise it
		/// turns the sum into a mean, for example 10, 12 and 14 into 36 / 3 = 12. It then computes
		/// the exponential mean in Kelvin and converts it, and finally computes the deviations.
		/// </summary>
		internal void FinalizeStatistic(ref DraveFen.SDK.DraveFenIO.ProductInfo product, int sensorIndex, int statisticIndex, bool useRatedRange)
		{
			if (product.Sensors[sensorIndex].Statistics[statisticIndex].NumSamples > 0u)
			{
				product.Sensors[sensorIndex].Statistics[statisticIndex].Average /= product.Sensors[sensorIndex].Statistics[statisticIndex].NumSamples;
				if (product.Sensors[sensorIndex].Statistics[statisticIndex].Scale != DraveFen.SDK.DraveFenIO.SENSOR_SCALE.HUMIDITY)
				{
					// factor / ln(mean of exp terms) gives a temperature in Kelvin, which is
					// converted to the user scale. The humidity check reads Scale here, whereas
					// AccumulateReading reads UserScale.
					product.Sensors[sensorIndex].Statistics[statisticIndex].MKT = SensorMath.ConvertTemperature(this.mktEnergyFactor / Math.Log(product.Sensors[sensorIndex].Statistics[statisticIndex].MKT / product.Sensors[sensorIndex].Statistics[statisticIndex].NumSamples), DraveFen.SDK.DraveFenIO.SENSOR_SCALE.KELVIN, product.Sensors[sensorIndex].Statistics[statisticIndex].UserScale, 3);
				}
				// This must follow the division above, because the deviation uses the finished
				// Average.
				this.CalculateStandardDeviation(ref product, sensorIndex, statisticIndex, useRatedRange);
			}
		}

		/// <summary>
		/// Makes a second pass from StartIndex to EndIndex inclusive, re-clamping each value and
		/// rounding it to one decimal as AccumulateReading does. It uses StandDevSampleBased to
		/// hold the sum of squared deviations from Average. For 10, 12 and 14 with mean 12, the sum
		/// is 8, the population result is sqrt(8 / 3) ≈ 1.63 and the sample result is sqrt(8 / 2) =
		/// 2.
		/// </summary>
		internal void CalculateStandardDeviation(ref DraveFen.SDK.DraveFenIO.ProductInfo product, int sensorIndex, int statisticIndex, bool useRatedRange)
		{
			int startIndex = product.Sensors[sensorIndex].Statistics[statisticIndex].StartIndex;
			int endExclusive = product.Sensors[sensorIndex].Statistics[statisticIndex].EndIndex + 1;
			for (int i = startIndex; i < endExclusive; i++)
			{
				if (this.excludePaused && product.Readings[i].ReadingAttributes[sensorIndex].HasFlag(DraveFen.SDK.DraveFenIO.READING_ATTRIBUTES.EVENT_PAUSED))
				{
					continue;
				}
				if (this.excludeNotValidated && product.Readings[i].ReadingAttributes[sensorIndex].HasFlag(DraveFen.SDK.DraveFenIO.READING_ATTRIBUTES.NOTVALIDATED))
				{
					continue;
				}
				// This filter does not match AccumulateReading exactly: disconnected readings are
				// skipped here even when accumulated there.
				if (!product.Readings[i].ReadingAttributes[sensorIndex].HasFlag(DraveFen.SDK.DraveFenIO.READING_ATTRIBUTES.INVALID) && !product.Readings[i].ReadingAttributes[sensorIndex].HasFlag(DraveFen.SDK.DraveFenIO.READING_ATTRIBUTES.SENSOR_DISCONNECT))
				{
					double value = product.Readings[i].Reading[sensorIndex];
					if (useRatedRange)
					{
						if (value > product.Sensors[sensorIndex].UpperRated)
						{
							value = product.Sensors[sensorIndex].UpperRated;
						}
						if (value < product.Sensors[sensorIndex].LowerRated)
						{
							value = product.Sensors[sensorIndex].LowerRated;
						}
					}
					else
					{
						if (value > product.Sensors[sensorIndex].UpperLimit)
						{
							value = product.Sensors[sensorIndex].UpperLimit;
						}
						if (value < product.Sensors[sensorIndex].LowerLimit)
						{
							value = product.Sensors[sensorIndex].LowerLimit;
						}
					}
					// For USRIC devices other than USRIC4P, the value stays the clamped reading in
					// sensor units and is not converted.
					if (product.DeviceModel != DraveFen.SDK.DraveFenIO.DEVICE_TYPE.USRIC || product.DeviceType == DraveFen.SDK.DraveFenIO.DEVICE_TYPE.USRIC4P)
					{
						value = Math.Round(SensorMath.ConvertTemperature(value, product.Sensors[sensorIndex].MeasurementUnits, product.Sensors[sensorIndex].Statistics[statisticIndex].UserScale, 3), 1);
					}
					product.Sensors[sensorIndex].Statistics[statisticIndex].StandDevSampleBased += Math.Pow(value - product.Sensors[sensorIndex].Statistics[statisticIndex].Average, 2.0);
				}
			}
			// Both deviations divide by NumSamples, and the sample form divides by NumSamples - 1.
			// One sample or none gives 0 for both.
			if (product.Sensors[sensorIndex].Statistics[statisticIndex].NumSamples > 1u)
			{
				product.Sensors[sensorIndex].Statistics[statisticIndex].StandDevPopulationBased = Math.Sqrt(product.Sensors[sensorIndex].Statistics[statisticIndex].StandDevSampleBased / product.Sensors[sensorIndex].Statistics[statisticIndex].NumSamples);
				product.Sensors[sensorIndex].Statistics[statisticIndex].StandDevSampleBased = Math.Sqrt(product.Sensors[sensorIndex].Statistics[statisticIndex].StandDevSampleBased / (double)(product.Sensors[sensorIndex].Statistics[statisticIndex].NumSamples - 1u));
				return;
			}
			product.Sensors[sensorIndex].Statistics[statisticIndex].StandDevPopulationBased = (product.Sensors[sensorIndex].Statistics[statisticIndex].StandDevSampleBased = 0.0);
		}
	}
}
