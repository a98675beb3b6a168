/*
 * Keeps a first-in-first-out run of weighted values and trims the oldest entries after each
 * insertion so that the total weight stays near a limit. PairQueue stores the weights and values
 * in two parallel queues that are always enqueued, dequeued and cleared together, and TotalWeight
 * tracks their sum. In Ceil mode the bag keeps just enough recent entries for the total to reach
 * the limit. In Floor mode it keeps the total at or below the limit. Setting WeightsLimiter
 * repeats the same trimming on the current contents.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BeldeDor {
	internal class LimitedBag<T> {
		private double m_weightsLimiter;
		private readonly PairQueue<double, T> m_bag = new PairQueue<double, T>();
		private readonly LimitType m_limitType;

		public LimitedBag(double weightLimiter, LimitType type) {
			if(weightLimiter < 0) {
				throw new ArgumentOutOfRangeException(nameof(weightLimiter));
			}
			WeightsLimiter = weightLimiter;
			m_limitType = type;
			TotalWeight = 0;
		}

		public LimitedBag(double weightLimiter)
			: this(weightLimiter, LimitType.Ceil) {
		}

		public double WeightsLimiter {
			get { return m_weightsLimiter; }
			set {
				if(value < 0) {
					throw new ArgumentOutOfRangeException();
				}
				m_weightsLimiter = value;
				Recheck();
			}
		}

		/// <summary>
		/// Only Ceil and Floor are handled; any other LimitType value throws NotSupportedException.
		/// Weights are not validated.
		/// </summary>
		public void Add(double weight, T value) {
			switch (m_limitType) {
				case LimitType.Ceil:
					PutCeil(weight, value);
					return;
				case LimitType.Floor:
					PutFloor(weight, value);
					return;
			}

			throw new NotSupportedException();
		}

		public void Clear() {
			m_bag.Clear();
			TotalWeight = 0;
		}

		public double TotalWeight { get; private set; }
		public int Count => m_bag.Count;

		public double[] ToArrayWeights() => m_bag.ToArrayItems1();
		public T[] ToArrayThings() => m_bag.ToArrayItems2();

		public LimitType TypeOfLimit => m_limitType;

		private void PutCeil(double weight, T thing) {
			m_bag.Enqueue(weight, thing);

			TotalWeight += weight;

			EjectCeil();
		}

		private void PutFloor(double weight, T thing) {
			m_bag.Enqueue(weight, thing);

			TotalWeight += weight;

			EjectFloor();
		}

		/// <summary>
		/// Drops the oldest entry only while the remaining total would still be at least the limit.
		/// With limit 10 and weights 4, 4, 4, the check 12 − 4 = 8 fails, so nothing is dropped.
		/// Adding another 4 gives 16; one entry goes, leaving 12, and trimming stops there. At
		/// least one entry always remains.
		/// </summary>
		private void EjectCeil() {
			while(Count > 1 && TotalWeight - m_bag.Peek().Item1 >= WeightsLimiter) {
				var value = m_bag.Dequeue();

				TotalWeight -= value.Item1;
			}

			RecalculateTotalWeight();
		}

		/// <summary>
		/// With limit 10, weights 4, 4, 4 end as 4, 4 with a total of 8. A single entry heavier
		/// than the limit is kept, because the loop requires Count &gt; 1.
		/// </summary>
		private void EjectFloor() {
			while(Count > 1 && TotalWeight > WeightsLimiter) {
				var value = m_bag.Dequeue();

				TotalWeight -= value.Item1;
			}

			RecalculateTotalWeight();
		}

		private void Recheck() {
			switch (m_limitType) {
				case LimitType.Ceil:
					EjectCeil();
					return;
				case LimitType.Floor:
					EjectFloor();
					return;
			}

			throw new NotSupportedException();
		}

		/// <summary>
		/// Sums the remaining weights from scratch, so TotalWeight is the plain sum of the stored
		/// entries rather than the result of repeated additions and subtractions.
		/// </summary>
		private void RecalculateTotalWeight() {
			double[] weights = m_bag.ToArrayItems1();
			
			TotalWeight = 0;

			foreach(double t in weights) {
				TotalWeight += t;
			}
		}

		private class Tuple<T1, T2> {
			public static Tuple<T1, T2> Create(T1 item1, T2 item2) => new Tuple<T1, T2>(item1, item2);
			public Tuple(T1 item1, T2 item2) {
				Item1 = item1;
				Item2 = item2;
			}

			public T1 Item1 { get; }

			public T2 Item2 { get; }
		}

		/// <summary>
		/// Count reads only the first queue, which holds because every mutation touches both
		/// queues. The enumerable constructor rejects sequences of unequal length.
		/// </summary>
		private sealed class PairQueue<T1, T2> {
			private readonly Queue<T1> m_items1;
			private readonly Queue<T2> m_items2;

			public PairQueue() {
				m_items1 = new Queue<T1>();
				m_items2 = new Queue<T2>();
			}

			public PairQueue(int capacity) {
				if(capacity < 0) {
					throw new ArgumentOutOfRangeException(nameof(capacity));
				}
				m_items1 = new Queue<T1>(capacity);
				m_items2 = new Queue<T2>(capacity);
			}

			public PairQueue(IEnumerable<T1> items1, IEnumerable<T2> items2) {
				if(items1 == null) {
					throw new ArgumentNullException(nameof(items1));
				}
				if(items2 == null) {
					throw new ArgumentNullException(nameof(items2));
				}

				if(items1.Count() != items2.Count()) {
					throw new ArgumentException();
				}

				m_items1 = new Queue<T1>(items1);
				m_items2 = new Queue<T2>(items2);
			}

			public void Enqueue(T1 item1, T2 item2) {
				m_items1.Enqueue(item1);
				m_items2.Enqueue(item2);
			}

			public Tuple<T1, T2> Dequeue() =>
				Tuple<T1, T2>.Create(m_items1.Dequeue(), m_items2.Dequeue());

			public Tuple<T1, T2> Peek() =>
				Tuple<T1, T2>.Create(m_items1.Peek(), m_items2.Peek());

			public T1[] ToArrayItems1() => m_items1.ToArray();
			public T2[] ToArrayItems2() => m_items2.ToArray();

			public int Count => m_items1.Count;

			public void Clear() {
				m_items1.Clear();
				m_items2.Clear();
			}
		}
	}
}
