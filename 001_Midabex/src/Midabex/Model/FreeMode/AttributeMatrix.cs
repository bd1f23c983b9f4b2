/*
 * Keeps a 3×3×3 table counting enterprises for each combination of religion, economics and estates
 * values (axes 0, 1 and 2). RandomInitialization scatters counts into empty cells, and
 * TryToPassValue shifts one count from one value of a domain to another. AttributeCount totals the
 * counts per domain and value. RandomizeAttributeConfigurations expands the table into one
 * shuffled entry per enterprise. All of them share the one _matrix, so an expansion reflects every
 * earlier initialization and transfer.
 */
using System;
using UnityEngine;

namespace Midabex.Model.FreeMode
{
    class AttributeMatrix
    {
        /// <summary>
        /// Cell [r, e, s] holds how many enterprises have religion r, economics e and estates s.
        /// Transfers only take from cells above zero, so counts stay non-negative.
        /// </summary>
        private int[,,] _matrix;

        public AttributeMatrix()
        {
            _matrix = new int[3, 3, 3];
        }

        public AttributeConfiguration[] RandomizeAttributeConfigurations(System.Random random)
        {
            int enterprises = 0;

            #region Calcular el número de empresas
            // The array length is the sum of all 27 cells, so an all-zero table yields an empty
            // array.
            foreach(int iVal in _matrix)
            {
                enterprises += iVal;
            }
            #endregion

            AttributeConfiguration[] attributes = new AttributeConfiguration[enterprises];
            int counter = 0;

            // Cells are expanded in religion, economics, estates index order, each giving as many
            // entries as its count; the casts take indices 0 to 2 as the enum values.
            for(int religion=0; religion<3; religion++)
            {
                for(int economics=0; economics<3; economics++)
                {
                    for(int estates=0; estates<3; estates++)
                    {
                        for(int i=0; i<_matrix[religion,economics,estates]; i++)
                        {
                            attributes[counter] = new AttributeConfiguration { Religion = (SimulationModel.EnmReligion)religion, Economia = (SimulationModel.EnmEconomia)economics, Estamentos = (SimulationModel.EnmEstamentos)estates};
                            counter++;
                        }
                    }
                }
            }

            #region SHUFFLE

            // Fisher–Yates shuffle: each slot i, from the last down, swaps with a random slot in
            // 0..i, giving every ordering the same chance.
            for(int i=enterprises-1; i>=0; i--)
            {
                int randomIndex = random.Next(i + 1);
                AttributeConfiguration aux = attributes[i];
                attributes[i] = attributes[randomIndex];
                attributes[randomIndex] = aux;
            }

            #endregion
            return attributes;
        }

        public void RandomInitialization(int positions, System.Random random)
        {
            // The cursor is kept across placements, so each search continues from where the
            // previous one stopped.
            TriArrayPos currentPosition = new TriArrayPos(3);
            int divisor;

            for(int divisions = 0; divisions<positions; divisions++)
            {
                // Random.Next excludes its upper bound, so divisor runs from 1 to 26 − divisions,
                // one less than the empty cells left in a fresh table. With positions above 27 the
                // bound falls below the minimum, and Random.Next throws.
                divisor = random.Next(1, 27-divisions);
                while(divisor>0)
                {
                    currentPosition.Increment();
                    // Only empty cells are counted, so each placement lands on a cell that held 0;
                    // on a fresh table every chosen cell ends at 1.
                    while((int)_matrix.GetValue((int[])currentPosition)!=0)
                    {
                        currentPosition.Increment();
                    }
                    divisor--;
                }
                _matrix.SetValue((int)_matrix.GetValue((int[])currentPosition)+1,(int[])currentPosition);
            }
        }

        /// <summary>
        /// Result [d, v] is the number of enterprises whose domain d has value v; for example, [1,
        /// 2] sums _matrix[k, 2, p] over all k and p.
        /// </summary>
        public int[,] AttributeCount()
        {
            int[,] counter = new int[3,3];
            int[] row = new int[3];

            for(int i=0; i<3; i++)
            {
                for(int j=0; j<3; j++)
                {
                    for(int k=0; k<3; k++)
                    {
                        for(int p3=0; p3<3; p3++)
                        {
                            CreateRowValue(i, j, k, p3, ref row);
                            counter[i,j] += (int)_matrix.GetValue(row);
                        }
                    }
                }
            }

            return counter;
        }

        /// <summary>
        /// For each coordinate pair on the two other axes, this compares the source cell (value
        /// decrementable on axis attribute) with the target cell (value incrementable). It keeps
        /// sources above zero whose target is at most the limit, and when a smaller target appears
        /// it lowers the limit and drops earlier picks. The result is the sources whose targets
        /// share the smallest count; a limit of 0 keeps only empty targets.
        /// </summary>
        private System.Collections.Generic.List<TriArrayPos> CompareSeries(int attribute, int decrementable, int incrementable, int incrementableLessThan = int.MaxValue)
        {
            System.Collections.Generic.List<TriArrayPos> positions = new System.Collections.Generic.List<TriArrayPos>();
            int[] lowerRow = new int[3];
            int[] higherRow = new int[3];

            for(int i=0; i<3; i++)
            {
                for(int j=0; j<3; j++)
                {
                    // [0,x,y] Row check
                    CreateRowValue(attribute, decrementable, i, j, ref lowerRow);
                    int lowerValue = (int)_matrix.GetValue(lowerRow);
                    CreateRowValue(attribute, incrementable, i, j, ref higherRow);
                    int higherValue = (int)_matrix.GetValue(higherRow);

                    if((lowerValue>0) && (higherValue<=incrementableLessThan))
                    {
                        if(higherValue<incrementableLessThan)
                        {
                            positions.Clear();
                            incrementableLessThan = higherValue;
                        }
                        CreateRowValue(attribute, decrementable, i, j, ref lowerRow);
                        positions.Add(new TriArrayPos(lowerRow, 3));
                    }
                }
            }

            return positions;
        }

        /// <summary>
        /// Writes attrRow on axis attribute and p2, p3 on the other two axes in ascending order: 0
        /// gives [attrRow, p2, p3], 1 gives [p2, attrRow, p3] and 2 gives [p2, p3, attrRow].
        /// </summary>
        private void CreateRowValue(int attribute, int attrRow, int p2, int p3, ref int[] row)
        {
            row[attribute] = attrRow;
            int i = (attribute<1) ? 1 : 0;
            row[i] = p2;
            i = (attribute>1) ? 1 : 2;
            row[i] = p3;
        }

        /// <summary>
        /// Moves one enterprise in domain currAttr from value decrementableAttr to incrementedAttr,
        /// trying three ways in turn. First it moves straight into an empty target cell, then it
        /// makes a two-step move through the third value with both targets empty, and last it moves
        /// into the least-filled target. If no cell holds the source value, it only logs.
        /// </summary>
        public void TryToPassValue(int currAttr, int decrementableAttr, int incrementedAttr, System.Random random)
        {
            var bestCandidates = CompareSeries(currAttr, decrementableAttr, incrementedAttr, 0);
            if(bestCandidates.Count>0)
            {
                int random_pos = random.Next(0, bestCandidates.Count);
                TriArrayPos candidate = bestCandidates[random_pos];

                this.ModifyValue((int[])candidate, -1);
                candidate.SetValue(currAttr, incrementedAttr);
                this.ModifyValue((int[])candidate, +1);
                return;
            }

            // More complicated operations needed
            int remainingAttr = (3-(decrementableAttr+incrementedAttr));

            System.Collections.Generic.List<TriArrayPos> firstCandidates = CompareSeries(currAttr, decrementableAttr, remainingAttr, 0);

            if(firstCandidates.Count>0)
            {
                System.Collections.Generic.List<TriArrayPos> secondCandidates = CompareSeries(currAttr, remainingAttr, incrementedAttr, 0);
                if(secondCandidates.Count>0)
                {
                    int random_index = random.Next(0, firstCandidates.Count);
                    TriArrayPos candidate1 = firstCandidates[random_index];

                    random_index = random.Next(0, secondCandidates.Count);
                    TriArrayPos candidate2 = secondCandidates[random_index];

                    // Each candidate loses one count, is re-pointed on axis currAttr and gains one
                    // at its new cell. In domain currAttr the source total drops by one, the
                    // target total rises by one and the middle value's total stays the same.
                    this.ModifyValue((int[])candidate1, -1);
                    this.ModifyValue((int[])candidate2, -1);

                    candidate1.SetValue(currAttr, remainingAttr);
                    candidate2.SetValue(currAttr, incrementedAttr);

                    this.ModifyValue((int[])candidate1, +1);
                    this.ModifyValue((int[])candidate2, +1);

                    // DEBUG
                    SimulationModel.AttributeDomains domain = (SimulationModel.AttributeDomains)currAttr;
                    System.Enum attr1 = null;
                    System.Enum attr2 = null;
                    switch(domain)
                    {
                        case SimulationModel.AttributeDomains.Religion:
                            attr1 = (SimulationModel.EnmReligion)decrementableAttr;
                            attr2 = (SimulationModel.EnmReligion)remainingAttr;
                            break;
                        case SimulationModel.AttributeDomains.Economia:
                            attr1 = (SimulationModel.EnmEconomia)decrementableAttr;
                            attr2 = (SimulationModel.EnmEconomia)remainingAttr;
                            break;
                        case SimulationModel.AttributeDomains.Estamentos:
                            attr1 = (SimulationModel.EnmEstamentos)decrementableAttr;
                            attr2 = (SimulationModel.EnmEstamentos)remainingAttr;
                            break;
                    }
                    Debug.LogFormat("Changed attribute {0}: {1} --> {2} | {3} --> {4}", domain, attr1, candidate1.ToStringDebug() , attr2, candidate2 );
                    return;
                }
            }

            bestCandidates = CompareSeries(currAttr, decrementableAttr, incrementedAttr, int.MaxValue);
            if(bestCandidates.Count>0)
            {
                int random_pos = random.Next(0, bestCandidates.Count);
                TriArrayPos candidate1 = bestCandidates[random_pos];

                this.ModifyValue((int[])candidate1, -1);
                candidate1.SetValue(currAttr, incrementedAttr);
                this.ModifyValue((int[])candidate1, +1);

                SimulationModel.AttributeDomains domain = (SimulationModel.AttributeDomains)currAttr;
                System.Enum attr1 = null;
                switch(domain)
                {
                    case SimulationModel.AttributeDomains.Religion:
                        attr1 = (SimulationModel.EnmReligion)decrementableAttr;
                        break;
                    case SimulationModel.AttributeDomains.Economia:
                        attr1 = (SimulationModel.EnmEconomia)decrementableAttr;
                        break;
                    case SimulationModel.AttributeDomains.Estamentos:
                        attr1 = (SimulationModel.EnmEstamentos)decrementableAttr;
                        break;
                }
                Debug.LogFormat("Emergency attribute {0}: {1} --> {2}", domain, attr1, candidate1.ToStringDebug());
                return;
            }
            Debug.Log("Imposible encontrar candidatos al asignar los atributos");
        }

        /// <summary>
        /// position must hold three indices, each from 0 to 2, or Array.GetValue and SetValue
        /// throw.
        /// </summary>
        private void ModifyValue(int[] position, int increment)
        {
            _matrix.SetValue((int)_matrix.GetValue(position)+increment, position);
        }

        #region DEBUG
        /// <summary>
        /// Prints one line per religion value, each with three groups by estates value that list
        /// economics values 0 to 2.
        /// </summary>
        public string ToStringDebug()
        {
            return string.Format("{00:##0} {01:##0} {02:##0}   {03:##0} {04:##0} {05:##0}   {06:##0} {07:##0} {08:##0}\n{09:##0} {10:##0} {11:##0}   {12:##0} {13:##0} {14:##0}   {15:##0} {16:##0} {17:##0}\n{18:##0} {19:##0} {20:##0}   {21:##0} {22:##0} {23:##0}   {24:##0} {25:##0} {26:##0}", _matrix[0, 0, 0], _matrix[0, 1, 0], _matrix[0, 2, 0], _matrix[0, 0, 1], _matrix[0, 1, 1], _matrix[0, 2, 1], _matrix[0, 0, 2], _matrix[0, 1, 2], _matrix[0, 2, 2], _matrix[1, 0, 0], _matrix[1, 1, 0], _matrix[1, 2, 0], _matrix[1, 0, 1], _matrix[1, 1, 1], _matrix[1, 2, 1], _matrix[1, 0, 2], _matrix[1, 1, 2], _matrix[1, 2, 2], _matrix[2, 0, 0], _matrix[2, 1, 0], _matrix[2, 2, 0], _matrix[2, 0, 1], _matrix[2, 1, 1], _matrix[2, 2, 1], _matrix[2, 0, 2], _matrix[2, 1, 2], _matrix[2, 2, 2]);
        }
        #endregion

        /// <summary>
        /// One enterprise's attribute values, produced once for each count in the table.
        /// </summary>
        internal struct AttributeConfiguration
        {
            public SimulationModel.EnmReligion Religion;
            public SimulationModel.EnmEconomia Economia;
            public SimulationModel.EnmEstamentos Estamentos;
        }
    }
}
