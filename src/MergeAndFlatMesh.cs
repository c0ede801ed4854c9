/*
 * Merges pairs of neighbouring mesh elements in the class-level tables li_con and li_cor, and
 * separately writes a flat triangle grid from a point file. li_con holds element records with a
 * type name in nam and node ids p0 to p7; li_cor holds node records with an id in cid and
 * coordinates cox, coy and coz. merge_v2 walks li_con and joins a W6 record with another W6 that
 * shares an edge into one B8 record, or a P5 record with a T4 that shares an edge into one W6
 * record. A join needs the neighbour's free node to lie on the element's face planes and the
 * joined outline to stay convex in the xy plane, which in_tria helps decide. Joined records are
 * retired by renaming them to "null", and the new record is appended at index nCon, raising nCon
 * and lastZoneId by one; gen_flat_mesh reads a point file, takes its xy bounding box and writes
 * six points per grid cell.
 */
using System;
using System.IO;

namespace GM_330
{

    internal partial class Program
    {
        /// <summary>
        /// Scans the records of li_con and tries one merge per W6 or P5 record, changing li_con,
        /// nCon and lastZoneId in place. name becomes gro1 of each new record. When gr_bo is true
        /// the record also gets gro2 set to name, an underscore and pp, so name "rock" with pp 3
        /// gives "rock_3".
        /// </summary>
        public void merge_v2(string name, bool gr_bo, int pp)
        {
            // match is reused. During a neighbour search it means a record shares the edge; after
            // the plane test, true means the merge is rejected. paired means a sharing neighbour
            // was found and all of its needed nodes resolved in li_cor. merged lets the second P5
            // attempt run only when the first made no record.
            bool merged = false, match = false, paired = false, found0 = false, found1 = false, found2 = false, found3 = false, found4 = false, found5 = false;
            // px, py, pz is the neighbour node off the shared edge, tested against the first face
            // plane; qx, qy, qz is used only for W6 and is the neighbour node tested against the
            // second plane.
            double px = 0, py = 0, pz = 0, qx = 0, qy = 0, qz = 0;
            // Plane coefficients: a point (x, y, z) lies on the plane when pa*x + pb*y + pc*z + pd
            // is 0.
            double pa1 = 0, pb1 = 0, pc1 = 0, pd1 = 0, pa2 = 0, pb2 = 0, pc2 = 0, pd2 = 0;
            double z0 = 0, z1 = 0, z2 = 0, z3 = 0, z4 = 0, z5 = 0, nz0 = 0, nz1 = 0, nz2 = 0, nz3 = 0, nz4 = 0, nz5 = 0;
            double x0 = 0, y0 = 0, x1 = 0, y1 = 0, x2 = 0, y2 = 0, x3 = 0, y3 = 0, x4 = 0, y4 = 0, x5 = 0, y5 = 0;
            double nx0 = 0, ny0 = 0, nx1 = 0, ny1 = 0, nx2 = 0, ny2 = 0, nx3 = 0, ny3 = 0, nx4 = 0, ny4 = 0, nx5 = 0, ny5 = 0;
            // The digit of an id variable does not match the node slot it came from, and the
            // mapping differs by branch. For W6, p0 goes to id3, p1 to id6, p2 to id0, p3 to id5,
            // p4 to id1 and p5 to id2. For P5, p0 goes to id1, p1 to id4, p2 to id0, p3 to id5 and
            // p4 to id2. The new record's slots are filled in id order, which reorders the nodes.
            // For x, y and z the digit does match the slot.
            int id0 = 0, id1 = 0, id5 = 0, id3 = 0, id6 = 0, id2 = 0, nid1 = 0, nid2 = 0, nid3 = 0, id7 = 0;
            int nid0 = 0, nid4 = 0, nid5 = 0, id4 = 0, nb = 0;

            // nCon is re-read on each pass, so records appended during this loop are visited too;
            // a W6 appended by a P5 merge can itself be tried for a B8 merge later in the same
            // call.
            for (int i = 0; i < nCon; i++)
            {
                // Each z is reset to 1E8 per record, so a node missing from li_cor shows z = 1E8
                // instead of the previous record's value; x, y and the ids are not reset.
                z0 = 1E8;
                z1 = 1E8;
                z2 = 1E8;
                z3 = 1E8;
                z4 = 1E8;
                z5 = 1E8;
                nz0 = 1E8;
                nz1 = 1E8;
                nz2 = 1E8;
                nz3 = 1E8;
                nz4 = 1E8;
                nz5 = 1E8;

                // W6 records: the planes below treat nodes p0, p1, p3 as one face and p2, p4, p5
                // as the other, and the search joins a neighbouring W6 across the edge of p1 and
                // p3.
                if (li_con[i].nam == "W6")
                {
                    found0 = false;
                    found1 = false;
                    found2 = false;
                    found3 = false;
                    found4 = false;
                    found5 = false;

                    // Resolves the six node ids against li_cor by cid. If several node records
                    // share a cid, the last one scanned before the loop stops is used.
                    for (int j = 0; j < nCor; j++)
                    {
                        if (li_con[i].p0 == li_cor[j].cid)
                        {
                            x0 = li_cor[j].cox;
                            y0 = li_cor[j].coy;
                            z0 = li_cor[j].coz;
                            id3 = li_cor[j].cid;
                            found0 = true;
                        }
                        if (li_con[i].p1 == li_cor[j].cid)
                        {
                            x1 = li_cor[j].cox;
                            y1 = li_cor[j].coy;
                            z1 = li_cor[j].coz;
                            id6 = li_cor[j].cid;
                            found1 = true;
                        }
                        if (li_con[i].p2 == li_cor[j].cid)
                        {
                            x2 = li_cor[j].cox;
                            y2 = li_cor[j].coy;
                            z2 = li_cor[j].coz;
                            id0 = li_cor[j].cid;
                            found2 = true;
                        }
                        if (li_con[i].p3 == li_cor[j].cid)
                        {
                            x3 = li_cor[j].cox;
                            y3 = li_cor[j].coy;
                            z3 = li_cor[j].coz;
                            id5 = li_cor[j].cid;
                            found3 = true;
                        }
                        if (li_con[i].p4 == li_cor[j].cid)
                        {
                            x4 = li_cor[j].cox;
                            y4 = li_cor[j].coy;
                            z4 = li_cor[j].coz;
                            id1 = li_cor[j].cid;
                            found4 = true;
                        }
                        if (li_con[i].p5 == li_cor[j].cid)
                        {
                            x5 = li_cor[j].cox;
                            y5 = li_cor[j].coy;
                            z5 = li_cor[j].coz;
                            id2 = li_cor[j].cid;
                            found5 = true;
                        }
                        // The nested tests mean all six nodes are resolved, so the scan stops
                        // early; when a node is missing it runs to nCor.
                        if (found0 == true)
                        {
                            if (found1 == true)
                            {
                                if (found2 == true)
                                {
                                    if (found3 == true)
                                    {
                                        if (found4 == true)
                                        {
                                            if (found5 == true)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Looks for another W6 that holds id5 or id6 (the record's p3 or p1) in both
                    // slots of one of its node pairs (p0, p3), (p1, p3) or (p1, p0). Pairs among
                    // its p2, p4 and p5 are not checked.
                    for (int ji = 0; ji < nCon; ji++)
                    {
                        // paired is cleared for each candidate, so after the loop it is true only
                        // when the loop ended at a break.
                        paired = false;
                        // Retired records carry nam "null", so they never qualify as neighbours.
                        if (li_con[ji].nam == "W6")
                        {
                            match = false;
                            if (li_con[ji].p0 == id5 || li_con[ji].p0 == id6)
                            {
                                if (li_con[ji].p3 == id5 || li_con[ji].p3 == id6)
                                {
                                    match = true;
                                }
                            }
                            if (li_con[ji].p1 == id5 || li_con[ji].p1 == id6)
                            {
                                if (li_con[ji].p3 == id5 || li_con[ji].p3 == id6)
                                {
                                    match = true;
                                }
                            }
                            if (li_con[ji].p1 == id5 || li_con[ji].p1 == id6)
                            {
                                if (li_con[ji].p0 == id5 || li_con[ji].p0 == id6)
                                {
                                    match = true;
                                }
                            }
                            // The record itself holds the shared pair, so its own index is
                            // excluded.
                            if (ji == i)
                            {
                                match = false;
                            }
                            if (match)
                            {
                                // nb keeps the neighbour index for retiring it later. It is set
                                // even when a node lookup then fails and the search moves on.
                                nb = ji;


                                found0 = false;
                                found1 = false;
                                found2 = false;
                                found3 = false;
                                found4 = false;
                                found5 = false;

                                // Resolves the neighbour's six nodes into the n-prefixed
                                // variables, where the digit does match the slot.
                                for (int k = 0; k < nCor; k++)
                                {
                                    if (li_con[ji].p0 == li_cor[k].cid)
                                    {
                                        nx0 = li_cor[k].cox;
                                        ny0 = li_cor[k].coy;
                                        nz0 = li_cor[k].coz;
                                        nid0 = li_cor[k].cid;
                                        found0 = true;
                                    }
                                    if (li_con[ji].p1 == li_cor[k].cid)
                                    {
                                        nx1 = li_cor[k].cox;
                                        ny1 = li_cor[k].coy;
                                        nz1 = li_cor[k].coz;
                                        nid1 = li_cor[k].cid;
                                        found1 = true;
                                    }
                                    if (li_con[ji].p2 == li_cor[k].cid)
                                    {
                                        nx2 = li_cor[k].cox;
                                        ny2 = li_cor[k].coy;
                                        nz2 = li_cor[k].coz;
                                        nid2 = li_cor[k].cid;
                                        found2 = true;
                                    }
                                    if (li_con[ji].p3 == li_cor[k].cid)
                                    {
                                        nx3 = li_cor[k].cox;
                                        ny3 = li_cor[k].coy;
                                        nz3 = li_cor[k].coz;
                                        nid3 = li_cor[k].cid;
                                        found3 = true;
                                    }
                                    if (li_con[ji].p4 == li_cor[k].cid)
                                    {
                                        nx4 = li_cor[k].cox;
                                        ny4 = li_cor[k].coy;
                                        nz4 = li_cor[k].coz;
                                        nid4 = li_cor[k].cid;
                                        found4 = true;
                                    }
                                    if (li_con[ji].p5 == li_cor[k].cid)
                                    {
                                        nx5 = li_cor[k].cox;
                                        ny5 = li_cor[k].coy;
                                        nz5 = li_cor[k].coz;
                                        nid5 = li_cor[k].cid;
                                        found5 = true;
                                    }
                                    if (found0 == true)
                                    {
                                        if (found1 == true)
                                        {
                                            if (found2 == true)
                                            {
                                                if (found3 == true)
                                                {
                                                    if (found4 == true)
                                                    {
                                                        if (found5 == true)
                                                        {
                                                            paired = true;

                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Stops at the first neighbour whose six nodes all resolved; a sharing
                        // neighbour with an unresolved node is passed over.
                        if (paired == true)
                        {

                            break;
                        }
                    }
                    // Without a fully resolved neighbour, nothing changes for this record.
                    if (paired == true)
                    {

                        // Picks the neighbour's nodes off the shared edge using the same pairs as
                        // the search. Shared (p0, p3) gives P = p1 and Q = p4; shared (p1, p3)
                        // gives P = p0 and Q = p2; shared (p0, p1) gives P = p3 and Q = p5. If
                        // more than one pair matches, the last test that fires wins. id7 and id4
                        // carry their ids into the new record.
                        if (nid0 == id5 || nid0 == id6)
                        {
                            if (nid3 == id5 || nid3 == id6)
                            {
                                id7 = nid1;
                                px = nx1;
                                py = ny1;
                                pz = nz1;
                                id4 = nid4;
                                qx = nx4;
                                qy = ny4;
                                qz = nz4;
                            }
                        }
                        if (nid1 == id5 || nid1 == id6)
                        {
                            if (nid3 == id5 || nid3 == id6)
                            {
                                id7 = nid0;
                                px = nx0;
                                py = ny0;
                                pz = nz0;
                                id4 = nid2;
                                qx = nx2;
                                qy = ny2;
                                qz = nz2;
                            }
                        }
                        if (nid0 == id5 || nid0 == id6)
                        {
                            if (nid1 == id5 || nid1 == id6)
                            {
                                id7 = nid3;
                                px = nx3;
                                py = ny3;
                                pz = nz3;
                                id4 = nid5;
                                qx = nx5;
                                qy = ny5;
                                qz = nz5;
                            }
                        }

                        // Plane through the record's p0, p1 and p3. The normal (pa1, pb1, pc1) is
                        // the cross product of p1 minus p0 and p3 minus p0, and pd1 puts p0 on the
                        // plane. For p0 = (0,0,0), p1 = (2,0,0) and p3 = (0,2,0) this gives normal
                        // (0,0,4) and pd1 = 0.
                        pa1 = (y1 - y0) * (z3 - z0) - (y3 - y0) * (z1 - z0);
                        pb1 = -1.0 * ((x1 - x0) * (z3 - z0) - (x3 - x0) * (z1 - z0));
                        pc1 = (x1 - x0) * (y3 - y0) - (x3 - x0) * (y1 - y0);
                        pd1 = -1.0 * (pa1 * x0 + pb1 * y0 + pc1 * z0);

                        // Second plane, built the same way through the record's p2, p4 and p5,
                        // with p2 as the base point.
                        pa2 = (y4 - y2) * (z5 - z2) - (y5 - y2) * (z4 - z2);
                        pb2 = -1.0 * ((x4 - x2) * (z5 - z2) - (x5 - x2) * (z4 - z2));
                        pc2 = (x4 - x2) * (y5 - y2) - (x5 - x2) * (y4 - y2);
                        pd2 = -1.0 * (pa2 * x2 + pb2 * y2 + pc2 * z2);
                        // Math.Pow(Math.Pow(v, 2), 0.5) is the absolute value of v. The normal is
                        // not unit length, so the 0.01 limit scales with it. With normal (0,0,4)
                        // above, P at z = 0.001 gives 0.004 and passes, while z = 0.003 gives
                        // 0.012 and blocks the merge. P is tested against the first plane and Q
                        // against the second.
                        if (Math.Pow(Math.Pow(pa1 * px + pb1 * py + pc1 * pz + pd1, 2.0), 0.5) < 0.01 && Math.Pow(Math.Pow(pa2 * qx + pb2 * qy + pc2 * qz + pd2, 2.0), 0.5) < 0.01)
                        {
                            // From here on, match set to true means the joined outline is
                            // rejected.
                            match = false;
                            // Tests in the xy plane only, ignoring z, whether node p3 or p1 lies
                            // on the line from P through node p0. A vertical line (same x) needs
                            // an exactly equal x; otherwise the y gap to the line must be under
                            // 0.1. Example: P = (0,0) and p0 = (2,2) give slope 1, and p3 = (3,
                            // 3.05) is off by 0.05, so the merge is rejected. The else-if chain
                            // stops at the first test that passes.
                            if ((x0 - px) == 0.0)
                            {
                                if ((x3 - px) == 0.0 || (x1 - px) == 0.0)
                                {
                                    match = true;
                                }
                            }
                            else if (Math.Pow(Math.Pow(y3 - py - (y0 - py) / (x0 - px) * (x3 - px), 2.0), 0.5) < 0.1)
                            {
                                match = true;
                            }
                            else if (Math.Pow(Math.Pow(y1 - py - (y0 - py) / (x0 - px) * (x1 - px), 2.0), 0.5) < 0.1)
                            {
                                match = true;
                            }

                            // Rejects when p3 falls inside the triangle P, p0, p1 in the xy plane,
                            // which would make the four-sided outline bend inward at p3.
                            if (match == false)
                            {
                                if (in_tria(x3, y3, px, py, x0, y0, x1, y1) == true)
                                {
                                    match = true;
                                }
                            }
                            // The same test with the roles of p1 and p3 swapped.
                            if (match == false)
                            {
                                if (in_tria(x1, y1, px, py, x0, y0, x3, y3) == true)
                                {
                                    match = true;
                                }
                            }
                            // No rejection: both source records are retired and one B8 record
                            // replaces them.
                            if (match == false)
                            {
                                lastZoneId++;
                                // Renaming instead of removing keeps every index valid, including
                                // nb and the loop counter. Later searches and branches compare
                                // nam, so they skip these records.
                                li_con[i].nam = "null";
                                li_con[nb].nam = "null";

                                // The new record is written at index nCon, so li_con must already
                                // have a slot there.
                                li_con[nCon] = new conect();
                                li_con[nCon].nam = "B8";
                                if (gr_bo == false)
                                {
                                    li_con[nCon].gro1 = name;
                                }
                                else
                                {
                                    li_con[nCon].gro1 = name;
                                    li_con[nCon].gro2 = name + "_" + pp.ToString();
                                }

                                // Each new record gets the next zone id. lastZoneId is raised
                                // before use, so ids continue from its value on entry.
                                li_con[nCon].zoid = lastZoneId;
                                // Slot order of the B8 record: p0 to p3 take the record's p2, p4,
                                // p5 and p0; p4 takes Q; p5 takes the record's p3; p6 takes its
                                // p1; and p7 takes P.
                                li_con[nCon].p0 = id0;
                                li_con[nCon].p1 = id1;
                                li_con[nCon].p2 = id2;
                                li_con[nCon].p3 = id3;
                                li_con[nCon].p4 = id4;
                                li_con[nCon].p5 = id5;
                                li_con[nCon].p6 = id6;
                                li_con[nCon].p7 = id7;
                                // Raising nCon makes the new record visible to the outer loop and
                                // to later neighbour searches.
                                nCon = nCon + 1;
                            }
                        }

                    }

                }





                // P5 records: first tries to join a T4 across the edge of the record's p0 and p3
                // (id1 and id5). If that makes no record, the block below tries the edge of p3 and
                // p1.
                if (li_con[i].nam == "P5")
                {
                    // merged is reset here, so the second attempt depends only on this record.
                    merged = false;
                    found0 = false;
                    found1 = false;
                    found2 = false;
                    found3 = false;
                    found4 = false;
                    // Resolves five nodes, with the same per-record z reset; found5 is not used in
                    // this branch.
                    for (int j = 0; j < nCor; j++)
                    {
                        if (li_con[i].p0 == li_cor[j].cid)
                        {
                            x0 = li_cor[j].cox;
                            y0 = li_cor[j].coy;
                            z0 = li_cor[j].coz;
                            id1 = li_cor[j].cid;
                            found0 = true;
                        }
                        if (li_con[i].p1 == li_cor[j].cid)
                        {
                            x1 = li_cor[j].cox;
                            y1 = li_cor[j].coy;
                            z1 = li_cor[j].coz;
                            id4 = li_cor[j].cid;
                            found1 = true;
                        }
                        if (li_con[i].p2 == li_cor[j].cid)
                        {
                            x2 = li_cor[j].cox;
                            y2 = li_cor[j].coy;
                            z2 = li_cor[j].coz;
                            id0 = li_cor[j].cid;
                            found2 = true;
                        }
                        if (li_con[i].p3 == li_cor[j].cid)
                        {
                            x3 = li_cor[j].cox;
                            y3 = li_cor[j].coy;
                            z3 = li_cor[j].coz;
                            id5 = li_cor[j].cid;
                            found3 = true;
                        }
                        if (li_con[i].p4 == li_cor[j].cid)
                        {
                            x4 = li_cor[j].cox;
                            y4 = li_cor[j].coy;
                            z4 = li_cor[j].coz;
                            id2 = li_cor[j].cid;
                            found4 = true;
                        }
                        if (found0 == true)
                        {
                            if (found1 == true)
                            {
                                if (found2 == true)
                                {
                                    if (found3 == true)
                                    {
                                        if (found4 == true)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Looks for a T4 that holds id5 or id1 in both slots of its pair (p2, p3),
                    // (p1, p3) or (p1, p2). The T4's p0 is never compared or read.
                    for (int ji = 0; ji < nCon; ji++)
                    {
                        paired = false;
                        if (li_con[ji].nam == "T4")
                        {
                            match = false;
                            if (li_con[ji].p2 == id5 || li_con[ji].p2 == id1)
                            {
                                if (li_con[ji].p3 == id5 || li_con[ji].p3 == id1)
                                {
                                    match = true;
                                }
                            }
                            if (li_con[ji].p1 == id5 || li_con[ji].p1 == id1)
                            {
                                if (li_con[ji].p3 == id5 || li_con[ji].p3 == id1)
                                {
                                    match = true;
                                }
                            }
                            if (li_con[ji].p1 == id5 || li_con[ji].p1 == id1)
                            {
                                if (li_con[ji].p2 == id5 || li_con[ji].p2 == id1)
                                {
                                    match = true;
                                }
                            }
                            if (ji == i)
                            {
                                match = false;
                            }
                            if (match)
                            {
                                nb = ji;


                                // Only the T4's p1, p2 and p3 are resolved; nz1 to nz3 were reset
                                // to 1E8 for this record.
                                found1 = false;
                                found2 = false;
                                found3 = false;

                                for (int k = 0; k < nCor; k++)
                                {
                                    if (li_con[ji].p1 == li_cor[k].cid)
                                    {

                                        nx1 = li_cor[k].cox;
                                        ny1 = li_cor[k].coy;
                                        nz1 = li_cor[k].coz;
                                        nid1 = li_cor[k].cid;
                                        found1 = true;
                                    }
                                    if (li_con[ji].p2 == li_cor[k].cid)
                                    {
                                        nx2 = li_cor[k].cox;
                                        ny2 = li_cor[k].coy;
                                        nz2 = li_cor[k].coz;
                                        nid2 = li_cor[k].cid;
                                        found2 = true;
                                    }
                                    if (li_con[ji].p3 == li_cor[k].cid)
                                    {
                                        nx3 = li_cor[k].cox;
                                        ny3 = li_cor[k].coy;
                                        nz3 = li_cor[k].coz;
                                        nid3 = li_cor[k].cid;
                                        found3 = true;
                                    }
                                    if (found1 == true)
                                    {
                                        if (found2 == true)
                                        {
                                            if (found3 == true)
                                            {
                                                paired = true;

                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Stops at the first T4 whose three nodes all resolved.
                        if (paired == true)
                        {

                            break;
                        }
                    }


                    if (paired == true)
                    {


                        // Takes the T4 node off the shared edge as P and stores its id in id3.
                        // Shared (p1, p3) gives p2, shared (p2, p1) gives p3, and shared (p2, p3)
                        // gives p1. The P5 lookup does not fill id3, so this is its first value
                        // for this record.
                        if (nid1 == id5 || nid1 == id1)
                        {
                            if (nid3 == id5 || nid3 == id1)
                            {
                                id3 = nid2;
                                px = nx2;
                                py = ny2;
                                pz = nz2;
                            }
                        }
                        if (nid2 == id5 || nid2 == id1)
                        {

                            if (nid1 == id5 || nid1 == id1)
                            {
                                id3 = nid3;
                                px = nx3;
                                py = ny3;
                                pz = nz3;
                            }
                        }
                        if (nid2 == id5 || nid2 == id1)
                        {
                            if (nid3 == id5 || nid3 == id1)
                            {
                                id3 = nid1;
                                px = nx1;
                                py = ny1;
                                pz = nz1;
                            }
                        }




                        // Planes through the record's p3, p4, p2 (base p4) and through p3, p1, p0
                        // (base p1); both planes contain p3.
                        pa1 = (y3 - y4) * (z2 - z4) - (y2 - y4) * (z3 - z4);
                        pb1 = -1.0 * ((x3 - x4) * (z2 - z4) - (x2 - x4) * (z3 - z4));
                        pc1 = (x3 - x4) * (y2 - y4) - (x2 - x4) * (y3 - y4);
                        pd1 = -1.0 * (pa1 * x4 + pb1 * y4 + pc1 * z4);

                        pa2 = (y3 - y1) * (z0 - z1) - (y0 - y1) * (z3 - z1);
                        pb2 = -1.0 * ((x3 - x1) * (z0 - z1) - (x0 - x1) * (z3 - z1));
                        pc2 = (x3 - x1) * (y0 - y1) - (x0 - x1) * (y3 - y1);
                        pd2 = -1.0 * (pa2 * x1 + pb2 * y1 + pc2 * z1);

                        // Unlike the W6 case, the single T4 node P must lie within 0.01 of both
                        // planes. The tolerance scales with the normal length, as in the W6 test.
                        if (Math.Pow(Math.Pow(pa1 * px + pb1 * py + pc1 * pz + pd1, 2.0), 0.5) < 0.01 && Math.Pow(Math.Pow(pa2 * px + pb2 * py + pc2 * pz + pd2, 2.0), 0.5) < 0.01)
                        {
                            match = false;
                            // Line test in the xy plane from P through the record's p1. It rejects
                            // when p3 or p0 lies on that line, using the same exact-x and 0.1
                            // rules as the W6 branch.
                            if ((x1 - px) == 0.0)
                            {
                                if ((x3 - px) == 0.0 || (x0 - px) == 0.0)
                                {
                                    match = true;
                                }
                            }
                            else if (Math.Pow(Math.Pow(y3 - py - (y1 - py) / (x1 - px) * (x3 - px), 2.0), 0.5) < 0.1)
                            {
                                match = true;
                            }
                            else if (Math.Pow(Math.Pow(y0 - py - (y1 - py) / (x1 - px) * (x0 - px), 2.0), 0.5) < 0.1)
                            {
                                match = true;
                            }
                            // Rejects when p3 lies inside triangle P, p0, p1, or p0 lies inside
                            // triangle P, p3, p1, in the xy plane.
                            if (match == false)
                            {
                                if (in_tria(x3, y3, px, py, x0, y0, x1, y1) == true)
                                {
                                    match = true;
                                }
                            }
                            if (match == false)
                            {
                                if (in_tria(x0, y0, px, py, x3, y3, x1, y1) == true)
                                {
                                    match = true;
                                }
                            }
                            // Setting merged stops the second attempt from running for this
                            // record.
                            if (match == false)
                            {
                                merged = true;
                                lastZoneId++;
                                li_con[i].nam = "null";
                                li_con[nb].nam = "null";

                                li_con[nCon] = new conect();
                                li_con[nCon].nam = "W6";
                                if (gr_bo == false)
                                {
                                    li_con[nCon].gro1 = name;
                                }
                                else
                                {
                                    li_con[nCon].gro1 = name;
                                    li_con[nCon].gro2 = name + "_" + pp.ToString();
                                }

                                li_con[nCon].zoid = lastZoneId;
                                // W6 slot order: p0 to p2 take the record's p2, p0 and p4; p3
                                // takes P's id; p4 takes the record's p1; and p5 takes its p3.
                                li_con[nCon].p0 = id0;
                                li_con[nCon].p1 = id1;
                                li_con[nCon].p2 = id2;
                                li_con[nCon].p3 = id3;
                                li_con[nCon].p4 = id4;
                                li_con[nCon].p5 = id5;

                                nCon = nCon + 1;
                            }


                        }


                    }

                }
                // Second attempt, across the edge of the record's p3 and p1 (id5 and id4). It runs
                // when the first attempt found no T4 or had the merge rejected.
                if (!merged && li_con[i].nam == "P5")
                {

                    // id3 is set to the record's p3, one end of this edge; it may still hold the
                    // T4 node picked by the first attempt.
                    id3 = id5;
                    for (int ji = 0; ji < nCon; ji++)
                    {
                        paired = false;
                        if (li_con[ji].nam == "T4")
                        {
                            match = false;

                            // Same pair rules as the first search, now against id3 and id4.
                            if (li_con[ji].p2 == id3 || li_con[ji].p2 == id4)
                            {
                                if (li_con[ji].p3 == id3 || li_con[ji].p3 == id4)
                                {
                                    match = true;
                                }
                            }
                            if (li_con[ji].p1 == id3 || li_con[ji].p1 == id4)
                            {
                                if (li_con[ji].p3 == id3 || li_con[ji].p3 == id4)
                                {
                                    match = true;
                                }
                            }
                            if (li_con[ji].p1 == id3 || li_con[ji].p1 == id4)
                            {
                                if (li_con[ji].p2 == id3 || li_con[ji].p2 == id4)
                                {
                                    match = true;
                                }
                            }
                            if (ji == i)
                            {
                                match = false;
                            }
                            if (match)
                            {
                                nb = ji;


                                found1 = false;
                                found2 = false;
                                found3 = false;

                                for (int k = 0; k < nCor; k++)
                                {
                                    if (li_con[ji].p1 == li_cor[k].cid)
                                    {
                                        nx1 = li_cor[k].cox;
                                        ny1 = li_cor[k].coy;
                                        nz1 = li_cor[k].coz;
                                        nid1 = li_cor[k].cid;
                                        found1 = true;

                                    }
                                    if (li_con[ji].p2 == li_cor[k].cid)
                                    {
                                        nx2 = li_cor[k].cox;
                                        ny2 = li_cor[k].coy;
                                        nz2 = li_cor[k].coz;
                                        nid2 = li_cor[k].cid;
                                        found2 = true;
                                    }
                                    if (li_con[ji].p3 == li_cor[k].cid)
                                    {
                                        nx3 = li_cor[k].cox;
                                        ny3 = li_cor[k].coy;
                                        nz3 = li_cor[k].coz;
                                        nid3 = li_cor[k].cid;
                                        found3 = true;
                                    }
                                    if (found1 == true)
                                    {
                                        if (found2 == true)
                                        {
                                            if (found3 == true)
                                            {
                                                paired = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        if (paired == true)
                        {

                            break;
                        }
                    }


                    if (paired == true)
                    {


                        // The T4 node off the edge becomes P and its id goes into id5, while id3
                        // keeps the record's p3.
                        if (nid1 == id3 || nid1 == id4)
                        {
                            if (nid3 == id3 || nid3 == id4)
                            {
                                id5 = nid2;
                                px = nx2;
                                py = ny2;
                                pz = nz2;
                            }
                        }
                        if (nid2 == id3 || nid2 == id4)
                        {

                            if (nid1 == id3 || nid1 == id4)
                            {
                                id5 = nid3;
                                px = nx3;
                                py = ny3;
                                pz = nz3;
                            }
                        }
                        if (nid2 == id3 || nid2 == id4)
                        {
                            if (nid3 == id3 || nid3 == id4)
                            {
                                id5 = nid1;
                                px = nx1;
                                py = ny1;
                                pz = nz1;
                            }
                        }




                        // Same two planes as in the first attempt. They are built again because
                        // the first attempt may have stopped before computing them; the record's
                        // coordinates are unchanged since then.
                        pa1 = (y3 - y4) * (z2 - z4) - (y2 - y4) * (z3 - z4);
                        pb1 = -1.0 * ((x3 - x4) * (z2 - z4) - (x2 - x4) * (z3 - z4));
                        pc1 = (x3 - x4) * (y2 - y4) - (x2 - x4) * (y3 - y4);
                        pd1 = -1.0 * (pa1 * x4 + pb1 * y4 + pc1 * z4);

                        pa2 = (y3 - y1) * (z0 - z1) - (y0 - y1) * (z3 - z1);
                        pb2 = -1.0 * ((x3 - x1) * (z0 - z1) - (x0 - x1) * (z3 - z1));
                        pc2 = (x3 - x1) * (y0 - y1) - (x0 - x1) * (y3 - y1);
                        pd2 = -1.0 * (pa2 * x1 + pb2 * y1 + pc2 * z1);
                        if (Math.Pow(Math.Pow(pa1 * px + pb1 * py + pc1 * pz + pd1, 2.0), 0.5) < 0.01 && Math.Pow(Math.Pow(pa2 * px + pb2 * py + pc2 * pz + pd2, 2.0), 0.5) < 0.01)
                        {
                            match = false;
                            // Line test from P through the record's p0, rejecting when p3 or p1
                            // lies on that line.
                            if ((x0 - px) == 0.0)
                            {
                                if ((x3 - px) == 0.0 || (x1 - px) == 0.0)
                                {
                                    match = true;
                                }
                            }
                            else if (Math.Pow(Math.Pow(y3 - py - (y0 - py) / (x0 - px) * (x3 - px), 2.0), 0.5) < 0.1)
                            {
                                match = true;
                            }
                            else if (Math.Pow(Math.Pow(y1 - py - (y0 - py) / (x0 - px) * (x1 - px), 2.0), 0.5) < 0.1)
                            {
                                match = true;
                            }
                            // Rejects when p3 lies inside triangle P, p1, p0, or p1 lies inside
                            // triangle P, p0, p3.
                            if (match == false)
                            {
                                if (in_tria(x3, y3, px, py, x1, y1, x0, y0) == true)
                                {
                                    match = true;
                                }
                            }
                            if (match == false)
                            {
                                if (in_tria(x1, y1, px, py, x0, y0, x3, y3) == true)
                                {
                                    match = true;
                                }
                            }
                            // Accepted: retire both records and append a W6.
                            if (match == false)
                            {
                                lastZoneId++;
                                li_con[i].nam = "null";
                                li_con[nb].nam = "null";

                                li_con[nCon] = new conect();
                                li_con[nCon].nam = "W6";
                                if (gr_bo == false)
                                {
                                    li_con[nCon].gro1 = name;
                                }
                                else
                                {
                                    li_con[nCon].gro1 = name;
                                    li_con[nCon].gro2 = name + "_" + pp.ToString();
                                }

                                li_con[nCon].zoid = lastZoneId;
                                // W6 slot order here: p0 to p2 take the record's p2, p0 and p4; p3
                                // takes its p3; p4 takes its p1; and p5 takes P's id.
                                li_con[nCon].p0 = id0;
                                li_con[nCon].p1 = id1;
                                li_con[nCon].p2 = id2;
                                li_con[nCon].p3 = id3;
                                li_con[nCon].p4 = id4;
                                li_con[nCon].p5 = id5;

                                nCon = nCon + 1;
                            }


                        }


                    }

                }

            }

        }

        /// <summary>
        /// Reports whether point (x0, y0) lies inside the triangle (x1, y1), (x2, y2), (x3, y3). It
        /// sums the signed angles the point sees between successive vertices, which is about plus
        /// or minus 2π inside and about 0 outside, for either vertex order. Example: point (0,0)
        /// with vertices (1,0), (0,1), (-1,-1) gives π/2 + 3π/4 + 3π/4 = 2π, so true. Point (5,0)
        /// with vertices (0,0), (1,0), (0,1) gives 0 - 0.197 + 0.197 = 0, so false.
        /// </summary>
        public bool in_tria(double x0, double y0, double x1, double y1, double x2, double y2, double x3, double y3)
        {
            double a, b, c, d, f;
            double s = 0, g;
            // First term: the angle from the vector to vertex 1 to the vector to vertex 2.
            a = x1 - x0;
            b = y1 - y0;
            c = x2 - x0;
            d = y2 - y0;
            // The sign of the cross product a*d - c*b gives the turning direction; zero counts as
            // positive.
            g = a * d - c * b;
            f = 1.0;
            if (g < 0.0)
            {
                f = -1.0;
            }
            // A zero-length vector, meaning the point sits on that vertex, skips the term, so it
            // adds nothing to the sum.
            if (a != 0.0 || b != 0.0)
            {
                if (c != 0.0 || d != 0.0)
                {
                    // Math.Acos of the normalised dot product gives the unsigned angle, from 0 to
                    // π.
                    s = s + f * Math.Acos((a * c + b * d) / (Math.Pow(Math.Pow(a, 2.0) + Math.Pow(b, 2.0), 0.5) * Math.Pow(Math.Pow(c, 2.0) + Math.Pow(d, 2.0), 0.5)));
                }
            }
            // Second term: from vertex 2 to vertex 3.
            a = x2 - x0;
            b = y2 - y0;
            c = x3 - x0;
            d = y3 - y0;
            g = a * d - c * b;
            f = 1.0;
            if (g < 0.0)
            {
                f = -1.0;
            }
            if (a != 0.0 || b != 0.0)
            {
                if (c != 0.0 || d != 0.0)
                {
                    s = s + f* Math.Acos((a * c + b * d) / (Math.Pow(Math.Pow(a, 2.0) + Math.Pow(b, 2.0), 0.5) * Math.Pow(Math.Pow(c, 2.0) + Math.Pow(d, 2.0), 0.5)));
                }
            }
            // Third term: from vertex 3 back to vertex 1, closing the loop.
            a = x3 - x0;
            b = y3 - y0;
            c = x1 - x0;
            d = y1 - y0;
            g = a * d - c * b;
            f = 1.0;
            if (g < 0.0)
            {
                f = -1.0;
            }
            if (a != 0.0 || b != 0.0)
            {
                if (c != 0.0 || d != 0.0)
                {
                    s = s + f * Math.Acos((a * c + b * d) / (Math.Pow(Math.Pow(a, 2.0) + Math.Pow(b, 2.0), 0.5) * Math.Pow(Math.Pow(c, 2.0) + Math.Pow(d, 2.0), 0.5)));
                }
            }
            bool r;
            // The 0.1 limit separates the near-2π sum inside the triangle from the near-0 sum
            // outside it.
            if (Math.Pow(Math.Pow(s, 2.0), 0.5) > 0.1){ r=true;}else{r=false;}
                                   
            return r;
        }


        /// <summary>
        /// Builds a flat triangle mesh over the xy extent of the points in name + ".txt" and writes
        /// it to name + "_mesh.gmm". dex is the cell width in x. ang is an angle in degrees, and
        /// the cell height is dex times its tangent.
        /// </summary>
        public void gen_flat_mesh(string name, double dex, double ang)
        {
            double xmax = -1.0E11, xmin = 1.0E11, ymax = -1.0E11, ymin = 1.0E11, elev = 0;
            double x, y, dy;
            int  nx, ny;
            string[] lines = System.IO.File.ReadAllLines(name + ".txt");
            // The elevation of every output point comes only from the third field of the last
            // line. So the last line needs three fields, and the file must not be empty.
            elev = System.Convert.ToDouble(lines[lines.Length - 1].Split(' ')[2]);

            // The first point replaces the bounding box start values of plus and minus 1E11.
            foreach (string line in lines)
            {
                x = System.Convert.ToDouble(line.Split(' ')[0]);
                y = System.Convert.ToDouble(line.Split(' ')[1]);
                if (x < xmin) { xmin = x; }
                if (x > xmax) { xmax = x; }
                if (y < ymin) { ymin = y; }
                if (y > ymax) { ymax = y; }
            }
            // The column count truncates. An x extent of 10.5 with dex 2 gives 5.25, so 5 columns,
            // and the grid ends at xmin + 10, short of xmax.
            nx = (int)((xmax - xmin) / dex);
            // Converts degrees to radians with 3.14159 as π. dy is positive only for angles
            // between 0 and 90; dex 2 with ang 45 gives about 1.9999973.
            dy = Math.Tan(ang / 180.0 * 3.14159) * dex;
            // The row count is the ratio truncated to two decimals, then to a whole number by
            // integer division. A y extent of 10 with that dy gives 5.0000067, then 500, then 5
            // rows.
            ny = (int)((ymax - ymin) / dy * 100.0) / 100;
            Console.WriteLine("Generating mesh...");
            // File.CreateText replaces any existing file of that name; the using block flushes and
            // closes it.
            using (StreamWriter writer = File.CreateText(name + "_mesh.gmm"))
            {
                // Each cell writes six points, two triangles of three points each, so the file has
                // nx times ny times 6 lines.
                for (int i = 0; i < nx; i++)
                {
                    for (int j = 0; j < ny; j++)
                    {
                        // Cells where i and j have the same parity split along the diagonal from
                        // (i, j) to (i+1, j+1). The others split along the diagonal from (i+1, j)
                        // to (i, j+1), giving a checkerboard of alternating diagonals.
                        if (i % 2 == 0)
                        {
                            // Same parity: triangles (i, j), (i+1, j), (i+1, j+1) and (i, j),
                            // (i+1, j+1), (i, j+1).
                            if (j % 2 == 0)
                            {
                                // Coordinates are rounded to three decimals and written as x, y
                                // and elevation with single spaces, formatted by the current
                                // culture.
                                x = Math.Round(i * dex + xmin, 3);
                                y = Math.Round(j * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + elev.ToString());
                                x = Math.Round((i + 1) * dex + xmin, 3);
                                y = Math.Round(j * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + elev.ToString());
                                x = Math.Round((i + 1) * dex + xmin, 3);
                                y = Math.Round((j + 1) * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + elev.ToString());
                                x = Math.Round(i * dex + xmin, 3);
                                y = Math.Round(j * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + elev.ToString());
                                x = Math.Round((i + 1) * dex + xmin, 3);
                                y = Math.Round((j + 1) * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + elev.ToString());
                                x = Math.Round(i * dex + xmin, 3);
                                y = Math.Round((j + 1) * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + elev.ToString());
                            }
                            else
                            {

                                // Mixed parity: triangles (i, j), (i+1, j), (i, j+1) and (i+1, j),
                                // (i+1, j+1), (i, j+1).
                                x = Math.Round(i * dex + xmin, 3);
                                y = Math.Round(j * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + elev.ToString());
                                x = Math.Round((i + 1) * dex + xmin, 3);
                                y = Math.Round(j * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + elev.ToString());
                                x = Math.Round(i * dex + xmin, 3);
                                y = Math.Round((j + 1) * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + elev.ToString());
                                x = Math.Round((i + 1) * dex + xmin, 3);
                                y = Math.Round(j * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + elev.ToString());
                                x = Math.Round((i + 1) * dex + xmin, 3);
                                y = Math.Round((j + 1) * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + elev.ToString());
                                x = Math.Round(i * dex + xmin, 3);
                                y = Math.Round((j + 1) * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + elev.ToString());
                            }
                        }
                        else
                        {
                            if (j % 2 == 0)
                            {
                                // Odd column, even row: the same split as the even column, odd row
                                // case.
                                x = Math.Round(i * dex + xmin, 3);
                                y = Math.Round(j * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + elev.ToString());
                                x = Math.Round((i + 1) * dex + xmin, 3);
                                y = Math.Round(j * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + elev.ToString());
                                x = Math.Round(i * dex + xmin, 3);
                                y = Math.Round((j + 1) * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + elev.ToString());
                                x = Math.Round((i + 1) * dex + xmin, 3);
                                y = Math.Round(j * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + elev.ToString());
                                x = Math.Round((i + 1) * dex + xmin, 3);
                                y = Math.Round((j + 1) * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + elev.ToString());
                                x = Math.Round(i * dex + xmin, 3);
                                y = Math.Round((j + 1) * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + elev.ToString());
                            }
                            else
                            {
                                // Odd column, odd row: the same split as the even, even case.
                                x = Math.Round(i * dex + xmin, 3);
                                y = Math.Round(j * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + elev.ToString());
                                x = Math.Round((i + 1) * dex + xmin, 3);
                                y = Math.Round(j * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + elev.ToString());
                                x = Math.Round((i + 1) * dex + xmin, 3);
                                y = Math.Round((j + 1) * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + elev.ToString());
                                x = Math.Round(i * dex + xmin, 3);
                                y = Math.Round(j * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + elev.ToString());
                                x = Math.Round((i + 1) * dex + xmin, 3);
                                y = Math.Round((j + 1) * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + elev.ToString());
                                x = Math.Round(i * dex + xmin, 3);
                                y = Math.Round((j + 1) * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + elev.ToString());

                            }
                        }

                    }
                }
            }
        }
    }
}
