/*
 * Builds a physics rope between two anchors. It positions the named child pieces, spawns pieces
 * evenly between "Rope 2" and "Rope 3", and chains each piece to the previous one with a distance
 * joint. Each new transform is added to LineRendererTransforms so the line is drawn through it.
 * createRopePieces expects all the named children and a LineRendererTransforms component on this
 * object.
 */
using UnityEngine;
using System.Collections;
using Thinksquirrel.Phys2DExamples;

public class RopeCreator : MonoBehaviour
{
    GameObject rope1;
    GameObject rope3;
    GameObject ropeTop;
    GameObject anchorFirst;
    GameObject anchorEnd;
    GameObject startPiece;
    GameObject endPiece;

    LineRendererTransforms lr;

    int RopeWith;

    public void createRopePieces(int RopeWith)
    {
        ropeTop = gameObject.transform.Find("Rope Top").gameObject;
        anchorFirst = gameObject.transform.Find("Rope Anchor").gameObject;
        anchorEnd = gameObject.transform.Find("Rope Anchor2").gameObject;
        rope1 = gameObject.transform.Find("Rope 1").gameObject;
        startPiece = gameObject.transform.Find("Rope 2").gameObject;
        endPiece = gameObject.transform.Find("Rope 3").gameObject;
        lr = GetComponent<LineRendererTransforms>();

        this.RopeWith = RopeWith;
        // Spacing in world units for the fixed pieces and the divisor for the piece count.
        int Segment = 20;

        ropeTop.transform.position = anchorFirst.transform.position;
        rope1.transform.position = anchorFirst.transform.position + new Vector3(Segment, 0, 0);
        startPiece.transform.position = anchorFirst.transform.position + new Vector3(Segment * 2, 0, 0);
        endPiece.transform.position = anchorEnd.transform.position;

        GameObject prePiece = startPiece;

        // Example: a RopeWith of 100 gives 5 pieces. A value below 20 gives 0, which skips the
        // loop and joins "Rope 3" directly to "Rope 2".
        int pieceCount = RopeWith / Segment;

        for (int i = 0; i < pieceCount; i++)
        {
            // The fraction (i + 1) / pieceCount places pieces at 0.2, 0.4 … 1.0 for 5 pieces, so
            // the last one lands on the end piece's position.
            GameObject pieceRope = (GameObject)Instantiate(Resources.Load("RopePieceNew"), Vector3.Lerp(startPiece.transform.position, endPiece.transform.position, (float)(i + 1) / pieceCount), new Quaternion());
            pieceRope.transform.parent = gameObject.transform;
            pieceRope.GetComponent<Thinksquirrel.Phys2D.DistanceJoint2DExt>().connectedBody = prePiece.rigidbody2D;
            pieceRope.name = i.ToString();
            prePiece = pieceRope;
            // Inserting from index 4 keeps the pieces in chain order, but the list must already
            // hold at least four transforms.
            lr.m_Transforms.Insert(4 + i, pieceRope.transform);
        }

        // The vertex count must match the enlarged transform list for the line to reach every
        // piece.
        lr.m_LineRenderer.SetVertexCount(lr.m_Transforms.Count);

        // Closes the chain by joining the end piece to the last spawned piece, or to "Rope 2" if
        // none were spawned.
        endPiece.GetComponent<Thinksquirrel.Phys2D.DistanceJoint2DExt>().connectedBody = prePiece.rigidbody2D;        

    }

    IEnumerator creator()
    {
        GameObject prePiece = startPiece;

        for (int i = 0; i < 10; i++)
        {
            GameObject pieceRope = (GameObject)Instantiate(Resources.Load("RopePiece"), Vector3.zero, new Quaternion());
            pieceRope.transform.localPosition = new Vector3(200, 0, 0);
            pieceRope.transform.parent = gameObject.transform;
            prePiece = pieceRope;
        }
        yield return null;
    }
}
