namespace OffsetPath
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Osso dello scheletro: un lato del fronte compreso fra due segmenti di scheletro.
    /// </summary>
    public class SkeletonBone
    {
        #region Classi annidate

        /// <summary>
        /// Chiave di uno slot: ogni istanza individua uno slot distinto su ogni osso.
        /// </summary>
        public class SlotKey
        {
        }

        #endregion

        #region Attributi privati

        /// <summary>
        /// Scheletro a cui appartiene l'osso.
        /// </summary>
        private Skeleton skeleton;

        /// <summary>
        /// Segmento di scheletro all'inizio dell'osso.
        /// </summary>
        private SkeletonLine startSegment;

        /// <summary>
        /// Segmento di scheletro alla fine dell'osso.
        /// </summary>
        private SkeletonLine endSegment;

        /// <summary>
        /// Vero se l'osso è un lato di collegamento.
        /// </summary>
        private bool isBridge;

        /// <summary>
        /// Linea dell'osso, dall'inizio del primo segmento all'inizio del secondo.
        /// </summary>
        private Linea line;

        /// <summary>
        /// Contorno che contiene l'osso.
        /// </summary>
        private BoneRing ring;

        /// <summary>
        /// Osso successivo nel contorno.
        /// </summary>
        private SkeletonBone next;

        /// <summary>
        /// Osso precedente nel contorno.
        /// </summary>
        private SkeletonBone previous;

        /// <summary>
        /// Osso che sostituisce questo.
        /// </summary>
        private SkeletonBone replacement;

        /// <summary>
        /// Valori degli slot, per chiave.
        /// </summary>
        private Dictionary<SlotKey, object> slots = new Dictionary<SlotKey, object>();

        /// <summary>
        /// Flag impostato dal contorno.
        /// </summary>
        private bool flag;

        /// <summary>
        /// Offset dell'evento (NaN finché non è calcolato né impostato).
        /// </summary>
        private double eventOffset = double.NaN;

        /// <summary>
        /// Offset dell'evento all'ultimo ricalcolo.
        /// </summary>
        private double reckonedOffset = double.NaN;

        /// <summary>
        /// Vero se l'evento viene dall'incrocio dei due segmenti dell'osso.
        /// </summary>
        private bool eventFromSegments;

        /// <summary>
        /// Vero se l'evento viene da un aggancio.
        /// </summary>
        private bool eventFromAttachment;

        /// <summary>
        /// Aggancio da cui viene l'evento.
        /// </summary>
        private BoneAttachment eventAttachment;

        #endregion

        #region Costruttori

        /// <summary>
        /// Crea un osso dello scheletro <paramref name="owner" /> fra i segmenti <paramref name="start" /> e <paramref name="end" />.
        /// </summary>
        /// <param name="owner">Scheletro.</param>
        /// <param name="start">Segmento iniziale.</param>
        /// <param name="end">Segmento finale.</param>
        /// <param name="bridge">Vero se l'osso è un lato di collegamento.</param>
        public SkeletonBone(Skeleton owner, SkeletonLine start, SkeletonLine end, bool bridge)
        {
            this.skeleton = owner;
            this.startSegment = start;
            this.endSegment = end;
            this.isBridge = bridge;
            // The line runs from the start of the first segment to the start of the second, as
            // BoneRing's bridge sides describe ("from start's end to target's start").
            this.line = new Linea(start.Start, end.Start);
        }

        #endregion

        #region Metodi pubblici

        /// <summary>
        /// Restituisce l'osso successivo nel contorno.
        /// </summary>
        /// <returns>Osso successivo.</returns>
        public SkeletonBone GetNext()
        {
            return this.next;
        }

        /// <summary>
        /// Restituisce l'osso precedente nel contorno.
        /// </summary>
        /// <returns>Osso precedente.</returns>
        public SkeletonBone GetPrevious()
        {
            return this.previous;
        }

        /// <summary>
        /// Imposta l'osso successivo.
        /// </summary>
        /// <param name="bone">Osso successivo.</param>
        public void SetNext(SkeletonBone bone)
        {
            this.next = bone;
        }

        /// <summary>
        /// Imposta l'osso precedente.
        /// </summary>
        /// <param name="bone">Osso precedente.</param>
        public void SetPrevious(SkeletonBone bone)
        {
            this.previous = bone;
        }

        /// <summary>
        /// Restituisce il contorno che contiene l'osso.
        /// </summary>
        /// <returns>Contorno.</returns>
        public BoneRing GetRing()
        {
            return this.ring;
        }

        /// <summary>
        /// Imposta il contorno che contiene l'osso (null lo stacca).
        /// </summary>
        /// <param name="owner">Contorno.</param>
        public void SetRing(BoneRing owner)
        {
            var old = this.ring;
            this.ring = owner;
            // A bone in a ring is held by its two segments: SkeletonLine.AddOwnedBone takes
            // it only while GetRing() is set, and RemoveOwnedBone lets it go only once GetRing() is null.
            // Moving from one ring to another keeps it held once.
            if (old == null && owner != null)
            {
                this.startSegment.AddOwnedBone(this);
                if (!ReferenceEquals(this.endSegment, this.startSegment))
                {
                    this.endSegment.AddOwnedBone(this);
                }
            }
            else if (old != null && owner == null)
            {
                this.startSegment.RemoveOwnedBone(this);
                this.endSegment.RemoveOwnedBone(this);
            }
        }

        /// <summary>
        /// Legge lo slot <paramref name="key" />.
        /// </summary>
        /// <param name="key">Chiave.</param>
        /// <returns>Valore, null se lo slot è vuoto.</returns>
        public object GetSlot(SlotKey key)
        {
            this.slots.TryGetValue(key, out object value);
            return value;
        }

        /// <summary>
        /// Scrive lo slot <paramref name="key" />; null lo svuota.
        /// </summary>
        /// <param name="key">Chiave.</param>
        /// <param name="value">Valore.</param>
        public void SetSlot(SlotKey key, object value)
        {
            if (value == null)
            {
                this.slots.Remove(key);
            }
            else
            {
                this.slots[key] = value;
            }
        }

        /// <summary>
        /// Restituisce il segmento di scheletro iniziale.
        /// </summary>
        /// <returns>Segmento.</returns>
        public SkeletonLine GetStartSegment()
        {
            return this.startSegment;
        }

        /// <summary>
        /// Restituisce il segmento di scheletro finale.
        /// </summary>
        /// <returns>Segmento.</returns>
        public SkeletonLine GetEndSegment()
        {
            return this.endSegment;
        }

        /// <summary>
        /// Registra l'osso che sostituisce questo.
        /// </summary>
        /// <param name="bone">Osso sostitutivo.</param>
        public void SetReplacement(SkeletonBone bone)
        {
            // BoneRing.CollapseTo(bone) detaches the bone from its ring first, which already releases
            // it from its segments, and then tells each segment of the replaced bones through
            // SkeletonLine.AddReplacementBone once; so only the replacement is recorded here.
            this.replacement = bone;
        }

        /// <summary>
        /// Indica se l'osso è ancora attivo, cioè non è stato sostituito.
        /// </summary>
        /// <returns><c>true</c> se attivo.</returns>
        public bool IsActive()
        {
            return this.replacement == null;
        }

        /// <summary>
        /// Indica se l'evento viene dall'incrocio dei due segmenti dell'osso.
        /// </summary>
        /// <returns><c>true</c> in tal caso.</returns>
        public bool IsEventFromSegments()
        {
            return this.eventFromSegments;
        }

        /// <summary>
        /// Imposta l'offset dell'evento.
        /// </summary>
        /// <param name="offset">Offset.</param>
        public void SetEventOffset(double offset)
        {
            this.eventOffset = offset;
            this.eventFromSegments = false;
            this.eventFromAttachment = false;
            this.eventAttachment = null;
        }

        /// <summary>
        /// Restituisce il flag impostato dal contorno.
        /// </summary>
        /// <returns>Flag.</returns>
        public bool GetFlag()
        {
            return this.flag;
        }

        /// <summary>
        /// Imposta il flag.
        /// </summary>
        /// <param name="value">Valore.</param>
        public void SetFlag(bool value)
        {
            this.flag = value;
        }

        /// <summary>
        /// Restituisce il valore che l'osso passa al successivo nel contorno: il suo flag.
        /// </summary>
        /// <returns>Valore.</returns>
        public bool GetOutgoingFlag()
        {
            return this.flag;
        }

        /// <summary>
        /// Indica se l'evento viene da un aggancio.
        /// </summary>
        /// <returns><c>true</c> in tal caso.</returns>
        public bool IsEventFromAttachment()
        {
            return this.eventFromAttachment;
        }

        /// <summary>
        /// Indica se l'offset dell'evento è stato calcolato o impostato.
        /// </summary>
        /// <returns><c>true</c> in tal caso.</returns>
        public bool HasEventOffset()
        {
            return !double.IsNaN(this.eventOffset);
        }

        /// <summary>
        /// Indica se l'osso è un lato di collegamento.
        /// </summary>
        /// <returns><c>true</c> in tal caso.</returns>
        public bool IsBridge()
        {
            return this.isBridge;
        }

        /// <summary>
        /// Restituisce l'offset dell'evento.
        /// </summary>
        /// <returns>Offset (NaN se non è ancora calcolato né impostato, infinito se non c'è evento).</returns>
        public double GetEventOffset()
        {
            return this.eventOffset;
        }

        /// <summary>
        /// Restituisce l'osso che si trova <paramref name="steps" /> passi avanti nel contorno (0: questo osso).
        /// </summary>
        /// <param name="steps">Passi.</param>
        /// <returns>Osso.</returns>
        public SkeletonBone GetBoneAhead(int steps)
        {
            var bone = this;
            for (var i = 0; i < steps; i++)
            {
                bone = bone.GetNext();
            }

            return bone;
        }

        /// <summary>
        /// Ricalcola l'evento dell'osso rispetto all'offset <paramref name="offset" />.
        /// </summary>
        /// <param name="offset">Offset corrente.</param>
        /// <returns><c>true</c> se l'evento è cambiato.</returns>
        public bool UpdateEvent(double offset)
        {
            // The event is where the bone's two segments meet, at its distance from the bone's
            // line; one behind the current offset, or none, leaves the bone without event. The
            // attachment that gave the last event is weighed again, so a bone queued for it keeps it.
            // A change counts against the event before this call and at the last recompute: an
            // attachment may have moved the event since, and the queue sorts only on a change.
            var old = this.eventOffset;
            var attachment = this.eventAttachment;
            this.eventOffset = this.EventOffset(this.startSegment, this.endSegment, offset);
            this.eventFromSegments = !double.IsInfinity(this.eventOffset);
            this.eventFromAttachment = false;
            this.eventAttachment = null;
            if (attachment != null)
            {
                this.UpdateEventFromAttachment(attachment, offset);
            }

            var changed = !SameOffset(old, this.eventOffset) || !SameOffset(this.reckonedOffset, this.eventOffset);
            this.reckonedOffset = this.eventOffset;
            return changed;
        }

        /// <summary>
        /// Ricalcola l'evento dell'osso con il segmento dell'aggancio <paramref name="attachment" /> rispetto all'offset <paramref name="offset" />.
        /// </summary>
        /// <param name="attachment">Aggancio.</param>
        /// <param name="offset">Offset corrente.</param>
        /// <returns><c>true</c> se l'evento è cambiato.</returns>
        public bool UpdateEventFromAttachment(BoneAttachment attachment, double offset)
        {
            // The attached segment meets one of the bone's own segments; the nearer meeting
            // replaces the event only when it comes earlier.
            var segment = attachment.GetSegment();
            var candidate = Math.Min(this.EventOffset(segment, this.startSegment, offset), this.EventOffset(segment, this.endSegment, offset));
            if (double.IsInfinity(candidate) || (!double.IsNaN(this.eventOffset) && candidate >= this.eventOffset - OffsetGeometry.GetNumericTolerance()))
            {
                return false;
            }

            this.eventOffset = candidate;
            this.eventFromSegments = false;
            this.eventFromAttachment = true;
            this.eventAttachment = attachment;
            return true;
        }

        /// <summary>
        /// Restituisce lo scheletro dell'osso.
        /// </summary>
        /// <returns>Scheletro.</returns>
        public Skeleton GetSkeleton()
        {
            return this.skeleton;
        }

        /// <summary>
        /// Restituisce l'osso che prosegue questo (quello che lo sostituisce), null se non c'è.
        /// </summary>
        /// <returns>Osso.</returns>
        public SkeletonBone GetReplacement()
        {
            return this.replacement;
        }

        /// <summary>
        /// Scollega l'osso dal contorno e dai suoi vicini.
        /// </summary>
        public void Detach()
        {
            this.SetRing(null);
            this.next = null;
            this.previous = null;
        }

        /// <summary>
        /// Restituisce le ossa toccate dall'evento di questo: il precedente, questo e il successivo.
        /// </summary>
        /// <returns>Ossa.</returns>
        public IEnumerable<SkeletonBone> GetAffectedBones()
        {
            var bones = new List<SkeletonBone>();
            foreach (var bone in new[] { this.previous, this, this.next })
            {
                if (bone != null && !bones.Contains(bone))
                {
                    bones.Add(bone);
                }
            }

            return bones;
        }

        /// <summary>
        /// Restituisce la linea dell'osso.
        /// </summary>
        /// <returns>Linea.</returns>
        public Linea GetLine()
        {
            return this.line;
        }

        #endregion

        #region Metodi privati

        /// <summary>
        /// Offset del punto in cui si incontrano i segmenti <paramref name="first" /> e <paramref name="second" />: la sua distanza dalla linea dell'osso.
        /// </summary>
        /// <param name="first">Primo segmento.</param>
        /// <param name="second">Secondo segmento.</param>
        /// <param name="offset">Offset corrente.</param>
        /// <returns>Offset, infinito se non si incontrano o se il punto è prima dell'offset corrente.</returns>
        private double EventOffset(SkeletonLine first, SkeletonLine second, double offset)
        {
            var point = OffsetGeometry.IntersectRays(first.Start, first.Direction, second.Start, second.Direction);
            if (point == null)
            {
                return double.PositiveInfinity;
            }

            var distance = OffsetGeometry.DistanceToLine(this.line, point);
            return distance < offset - OffsetGeometry.GetNumericTolerance() ? double.PositiveInfinity : distance;
        }

        /// <summary>
        /// Vero se i due offset coincidono entro la tolleranza (due NaN coincidono).
        /// </summary>
        /// <param name="first">Primo offset.</param>
        /// <param name="second">Secondo offset.</param>
        /// <returns><c>true</c> se coincidono.</returns>
        private static bool SameOffset(double first, double second)
        {
            if (double.IsNaN(first) || double.IsNaN(second))
            {
                return double.IsNaN(first) && double.IsNaN(second);
            }

            return first == second || Math.Abs(first - second) <= OffsetGeometry.GetNumericTolerance();
        }

        #endregion
    }
}
