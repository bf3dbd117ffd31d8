/*
 * Records snapshots of one replayable node into a bounded queue, and plays them back by ratio,
 * blending neighbouring frames.
 */
using UnityEngine;    

using com.branevia.math;
using com.branevia.system.collections.generic;

namespace com.branevia.replay
{
    public class Record
    {
        public IReplayable     node;
        private XQueue<object>   tape;


        public Record(IReplayable p_node, int p_frame_count)
        {
            node = p_node;
            tape = new XQueue<object> (p_frame_count);
        }
        public void         Play(float p_ratio)
        {
            int             size = tape.Count;
            // A node added after recording began has nothing to play yet.
            if (size == 0) return;
            // E.g. 5 frames at ratio 0.6 give time 2.4, so frames 2 and 3 are blended by 0.4; at
            // ratio 1 the next frame is clamped to 4.
            float           global_time = p_ratio * (size - 1);
            int             play_frame = (int)(global_time + 1);

            play_frame = (play_frame >= size ? size - 1 : play_frame);
            node.ReplayPLAY(tape[(int)global_time], tape[play_frame], global_time - (int)global_time);
        }
        public void         Reset()
        {
            tape.Clear ();
        }

        public void         Rec()
        {
            object            frame = node.ReplayREC ();
            tape.Enqueue (frame);
            // Once the count reaches the capacity, the oldest frame is dropped.
            if (tape.Count >= tape.Capacity)
            {
                tape.Dequeue ();                
            }
        }
    }

}
