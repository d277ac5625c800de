/*
 * Names the two kinds of feed, Meat and Fruit, with no behaviour.
 */
using UnityEngine;

namespace LetterboxCamera
{
    public enum Feed { Meat, Fruit }
}
