/*
 * Runs a linear plane-stress analysis of a mesh of three-node triangles entered in text boxes, and
 * shows the displacements, element forces, stresses and reactions, plus a coloured plot on a
 * canvas. Clicking Calculate clears the outputs and runs cal. Its local functions share arrays
 * declared in cal and run in a fixed order. The input is parsed, then assembled into a
 * lower-triangle skyline stiffness with penalty constraints. The solve factorises that skyline in
 * place and turns the load vector P into displacements. Element results are then derived from
 * those displacements and drawn. Nodes, elements, materials and degrees of freedom are numbered
 * from 1 with index 0 unused, while the element matrices TK and DB are indexed from 0.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace FEM01
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Empties the three output text boxes and removes every triangle drawn on canvas01.
        /// </summary>
        private void Reset_Click(object sender, RoutedEventArgs e)
        {
            Sigma_Box.Text = "";
            Force_node.Text = "";
            Displacement.Text = "";
            canvas01.Children.Clear();

        }
        private void Calculate_Click(object sender, RoutedEventArgs e)
        {
            // Results are written with AppendText and Children.Add, so clearing first leaves only
            // this run's output.
            Reset_Click(sender, e);
            cal();
        }
        /// <summary>
        /// All arrays are allocated inside cal on each call, so every run starts from zeroed
        /// storage. Sizes of 50 with index 0 unused cap the model at 49 nodes and 49 elements, and
        /// larger input throws IndexOutOfRangeException.
        /// </summary>
        private void cal()
        {
            int N_node;
            int N_unit;
            int NM;
            int N_constraint;
            // Row of SIGUNIT that Graph colours: 0 is σx, 1 is σy and 2 is τxy. Any other value
            // throws when Graph indexes SIGUNIT.
            int plot;
            int N;
            int CAP_AK;
            //N_node_unit-单元节点数,N_DOF_node-节点自由度；
            int N_node_unit = 3;
            int N_DOF_node = 2;
            double[] X = new double[50];
            double[] Y = new double[50];
            // no_node_unit[j, e] is the node number at corner j (1 to 3) of element e.
            int[,] no_node_unit = new int[4, 50];
            // Global DOF numbers held fixed, where node n owns DOF 2n-1 for x and 2n for y.
            int[] no_constraint = new int[100];
            int[] LD = new int[100];
            // Material number of each element, used to index E, u and t.
            int[] kind_unit = new int[100];
            // E[m], u[m] and t[m] are used in StiffnessMatrix_unit as Young's modulus, Poisson's
            // ratio and thickness of material m.
            double[] E = new double[100];
            double[] u = new double[100];
            double[] t = new double[100];
            // P holds the applied load per DOF until Cholesky overwrites it with the
            // displacements.
            double[] P = new double[100];
            // P1 keeps the applied loads; InternalForce later turns them into reactions.
            double[] P1 = new double[100];
            // PP collects element nodal forces per global DOF, which equals K times the
            // displacements.
            double[] PP = new double[100];
            // The global stiffness is stored as a 1-D skyline: row i holds only columns from its
            // first nonzero up to the diagonal, and LD[i] is the position of that diagonal. At
            // most 98 DOFs give at most 98 * 99 / 2 = 4851 entries.
            double[] K_1D = new double[4852];
            // TK is the 6x6 stiffness of the element last passed to StiffnessMatrix_unit, in DOF
            // order x1, y1, x2, y2, x3, y3.
            double[,] TK = new double[6, 6];
            // IS[1..6] are the global DOFs that match TK rows 0..5 for the current element.
            int[] IS = new int[7];
            double[] d_unit = new double[7];
            double[,] F_unit = new double[50, 7];
            // DB maps the six element displacements to σx, σy and τxy, and is overwritten for each
            // element.
            double[,] DB = new double[3, 6];
            double[,] SIGNODE = new double[3, 100];
            double[,] SIGUNIT = new double[3, 100];
            // Number of elements touching each node, used to average SIGNODE.
            int[] num_superimpose = new int[100];

            //扫描数据
            void Scan()
            {
                //节点力初始化
                for (int i = 0; i < 100; i++)
                {
                    PP[i] = 0;
                }

                //每节点的应力初始化
                for (int i = 0; i < 100; i++)
                {
                    //每节点的累计叠加次数初始化
                    num_superimpose[i] = 0;
                    //每节点应力初始化
                    for (int j = 0; j < N_DOF_node + 1; j++)
                    {
                        SIGNODE[j, i] = 0;
                    }
                }

                // Convert.ToInt32 throws FormatException when the text is not an integer.
                N_node = Convert.ToInt32(N_node_Box.Text);
                N_unit = Convert.ToInt32(N_unit_Box.Text);
                NM = Convert.ToInt32(NM_Box.Text);
                N_constraint = Convert.ToInt32(N_constraint_Box.Text);
                plot = Convert.ToInt32(_plot.Text);

                int[] kind_unit1;
                // Gives one material number per element in element order, shifted so that element
                // 1 sits at index 1. A doubled or trailing space yields an empty token, which
                // int.Parse rejects.
                kind_unit1 = Array.ConvertAll(kind_unit_Box.Text.Split(' '), int.Parse);
                kind_unit[0] = 0;
                for (int i = 0; i < kind_unit1.Length; i++)
                {
                    kind_unit[i + 1] = kind_unit1[i];
                }
                double[] EUT;
                // Values come in triples per material. For example, "210000 0.3 1" sets
                // E[1]=210000, u[1]=0.3 and t[1]=1, and the fifth value lands in u[2] because 4 %
                // 3 is 1 and 4 / 3 + 1 is 2.
                EUT = Array.ConvertAll(EUT_Box.Text.Split(' '), double.Parse);
                for (int i = 0; i < EUT.Length; i++)
                {
                    switch (i % 3)          //求余数方式进行定义
                    {
                        case 0:
                            E[i / 3 + 1] = EUT[i]; break;
                        case 1:
                            u[i / 3 + 1] = EUT[i]; break;
                        case 2:
                            t[i / 3 + 1] = EUT[i]; break;
                        default:
                            break;
                    }
                }

                double[] XY;
                // Values come in x y pairs in node order. For example, "0 0 1 0" places node 1 at
                // (0,0) and node 2 at (1,0).
                XY = Array.ConvertAll(XY_Box.Text.Split(' '), double.Parse);
                for (int i = 0; i < XY.Length; i++)
                {
                    switch (i % 2)
                    {
                        case 0:
                            X[i / 2 + 1] = XY[i]; break;
                        case 1:
                            Y[i / 2 + 1] = XY[i]; break;
                        default:
                            break;
                    }
                }

                int[] no_node_unit12;
                // Values come in triples of node numbers per element. For example, "1 2 3 2 4 3"
                // gives element 1 the corners 1, 2, 3 and element 2 the corners 2, 4, 3.
                no_node_unit12 = Array.ConvertAll(no_node_unit_Box.Text.Split(' '), int.Parse);
                for (int i = 0; i < no_node_unit12.Length; i++)
                {
                    switch (i % N_node_unit)
                    {
                        case 0:
                            no_node_unit[1, i / N_node_unit + 1] = no_node_unit12[i];
                            break;
                        case 1:
                            no_node_unit[2, i / N_node_unit + 1] = no_node_unit12[i];
                            break;
                        case 2:
                            no_node_unit[3, i / N_node_unit + 1] = no_node_unit12[i];
                            break;
                        default:
                            break;
                    }
                }

                int[] no_constrain1;
                // Each value is a global DOF number. For example, "1 2 5" fixes both directions of
                // node 1 and the x direction of node 3.
                no_constrain1 = Array.ConvertAll(no_constraint_Box.Text.Split(' '), int.Parse);
                no_constraint[0] = 0;
                for (int i = 0; i < no_constrain1.Length; i++)
                {
                    no_constraint[i + 1] = no_constrain1[i];
                }

                double[] F1;
                // Loads are listed in global DOF order, x then y per node, and DOFs beyond the
                // list get no load.
                F1 = Array.ConvertAll(P_Box.Text.Split(' '), double.Parse);
                P[0] = 0;
                for (int i = 0; i < F1.Length; i++)
                {
                    P[i + 1] = F1[i];
                    P1[i + 1] = P[i + 1];
                }

            }

            //单元刚度矩阵
            void StiffnessMatrix_unit(int i)
            {
                // Builds TK and DB for element i into the shared arrays; the caller must read them
                // before the next element overwrites them.
                double[] a = new double[4] { 0, 0, 0, 0 };
                double[] b = new double[4] { 0, 0, 0, 0 };
                double[,] B = new double[N_DOF_node + 1, N_node_unit * N_DOF_node + 1];
                double[,] U = new double[N_node_unit * N_DOF_node + 1, N_DOF_node + 1];
                double[,] u1 = new double[N_DOF_node + 1, N_DOF_node + 1];
                double area;
                int material = kind_unit[i];

                for (int p = 0; p < N_DOF_node + 1; p++)
                {
                    for (int q = 0; q < N_node_unit * N_DOF_node + 1; q++)
                    {
                        U[q, p] = 0;
                    }
                }

                // a[k] and b[k] are coordinate differences of the two corners other than k, taken
                // in cyclic order. Nodes (0,0), (1,0), (0,1) give a = -1, 1, 0 and b = -1, 0, 1.
                a[1] = Y[no_node_unit[2, i]] - Y[no_node_unit[3, i]];
                b[1] = X[no_node_unit[3, i]] - X[no_node_unit[2, i]];
                a[2] = Y[no_node_unit[3, i]] - Y[no_node_unit[1, i]];
                b[2] = X[no_node_unit[1, i]] - X[no_node_unit[3, i]];
                a[3] = Y[no_node_unit[1, i]] - Y[no_node_unit[2, i]];
                b[3] = X[no_node_unit[2, i]] - X[no_node_unit[1, i]];
                // area is signed and comes from the shoelace formula. For example, nodes
                // (0,0), (1,0), (0,1) give 0.5.
                area = 0.5 * (X[no_node_unit[2, i]] * Y[no_node_unit[3, i]] - X[no_node_unit[3, i]] * Y[no_node_unit[2, i]] + X[no_node_unit[3, i]] * Y[no_node_unit[1, i]] - X[no_node_unit[1, i]] * Y[no_node_unit[3, i]] + X[no_node_unit[1, i]] * Y[no_node_unit[2, i]] - X[no_node_unit[2, i]] * Y[no_node_unit[1, i]]);

                //L限制平面应力状态
                B[0, 0] = a[1];
                // B is the strain-displacement matrix without its 1/(2*area) factor. Its rows give
                // εx, εy and γxy, even columns are x-DOFs and odd columns y-DOFs; the scaling
                // loops below apply the missing factor.
                B[0, 1] = 0;
                B[0, 2] = a[2];
                B[0, 3] = 0;
                B[0, 4] = a[3];
                B[0, 5] = 0;
                B[1, 0] = 0;
                B[1, 1] = b[1];
                B[1, 2] = 0;
                B[1, 3] = b[2];
                B[1, 4] = 0;
                B[1, 5] = b[3];
                B[2, 0] = b[1];
                B[2, 1] = a[1];
                B[2, 2] = b[2];
                B[2, 3] = a[2];
                B[2, 4] = b[3];
                B[2, 5] = a[3];

                // u1 is the plane-stress elasticity matrix divided by E/(1-u²).
                u1[0, 0] = 1;
                u1[0, 1] = u[material];
                u1[0, 2] = 0;
                u1[1, 0] = u[material];
                u1[1, 1] = 1;
                u1[1, 2] = 0;
                u1[2, 0] = 0;
                u1[2, 1] = 0;
                u1[2, 2] = (1 - u[material]) / 2;

                // U = Bᵀ·u1, the 6x3 intermediate used to build TK.
                for (int j = 0; j < N_node_unit * N_DOF_node; j++)
                {
                    for (int k = 0; k < N_DOF_node + 1; k++)
                    {
                        for (int p = 0; p < N_DOF_node + 1; p++)
                        {
                            U[j, k] += B[p, j] * u1[p, k];
                        }
                    }
                }

                for (int j = 0; j < N_DOF_node + 1; j++)
                {
                    for (int k = 0; k < N_node_unit * N_DOF_node; k++)
                    {
                        DB[j, k] = 0;
                        for (int p = 0; p < N_DOF_node + 1; p++)
                        {
                            DB[j, k] += u1[j, p] * B[p, k];
                        }
                    }
                }
                // Scaling by E/(1-u²) and 1/(2*area) makes DB the true stress matrix. Collinear
                // corners give zero area and divide by zero, and clockwise corners give negative
                // area, which flips the signs of the stress and the stiffness.
                for (int j = 0; j < N_DOF_node + 1; j++)
                {
                    for (int k = 0; k < N_node_unit * N_DOF_node; k++)
                    {
                        DB[j, k] = DB[j, k] * E[material] / (2 * area * (1 - Math.Pow(u[material], 2)));
                    }
                }

                for (int j = 0; j < N_node_unit * N_DOF_node; j++)
                {
                    for (int k = 0; k < N_node_unit * N_DOF_node; k++)
                    {
                        TK[j, k] = 0;
                        for (int p = 0; p < N_DOF_node + 1; p++)
                        {
                            TK[j, k] += U[j, p] * B[p, k];
                        }
                    }
                }

                // The factor t·E/(4·area·(1-u²)) equals t·area·BᵀDB once B carries its 1/(2·area),
                // which is the constant-strain triangle stiffness.
                for (int j = 0; j < N_node_unit * N_DOF_node; j++)
                {
                    for (int k = 0; k < N_node_unit * N_DOF_node; k++)
                    {
                        TK[j, k] = t[material] * E[material] * TK[j, k] / (4 * area * (1 - Math.Pow(u[material], 2)));
                    }
                }
            }

            //全局变量 N = N_node * N_DOF_node 为总自由度
            void FLd()
            {
                // The row of DOF kk spans from the first DOF of the lowest-numbered node that
                // shares an element with node k up to kk. Its length is therefore
                // N_DOF_node*(k-num)+l.
                LD[1] = 1;
                for (int k = 1; k <= N_node; k++)
                {
                    // num becomes the smallest node number in any element containing node k. A
                    // node in no element keeps 100000, which makes its row lengths negative.
                    int num = 100000;
                    for (int i = 1; i <= N_unit; i++)
                    {
                        for (int j = 1; j <= N_node_unit; j++)
                        {
                            if (no_node_unit[j, i] == k)
                            {
                                for (int m = 1; m <= N_node_unit; m++)
                                {
                                    if (no_node_unit[m, i] < num)
                                        num = no_node_unit[m, i];
                                }
                            }
                        }
                    }
                    for (int l = 1; l <= N_DOF_node; l++)
                    {

                        int kk = N_DOF_node * (k - 1) + l;
                        if (kk != 1)
                        {
                            // With element nodes 1, 2, 3, node 2 has num=1, so LD[3]=3+2+1=6 and
                            // LD[4]=6+2+2=10, which is a full lower triangle.
                            LD[kk] = LD[kk - 1] + N_DOF_node * (k - num) + l;
                        }
                    }
                }
                N = N_node * N_DOF_node;
                // LD[N] is also the number of entries stored in K_1D.
                CAP_AK = LD[N];
            }

            //取每一单元的每一节点自由度
            void FIS(int i)
            {
                // A node numbered 3 gives DOFs 5 and 6; IS[j] pairs with row j-1 of TK.
                IS[1] = (no_node_unit[1, i] - 1) * N_DOF_node + 1;
                IS[2] = (no_node_unit[1, i] - 1) * N_DOF_node + 2;
                IS[3] = (no_node_unit[2, i] - 1) * N_DOF_node + 1;
                IS[4] = (no_node_unit[2, i] - 1) * N_DOF_node + 2;
                IS[5] = (no_node_unit[3, i] - 1) * N_DOF_node + 1;
                IS[6] = (no_node_unit[3, i] - 1) * N_DOF_node + 2;
            }

            //总刚的形成
            void StructureMatrix()
            {
                // Assembly positions come from LD, so FLd has to run first.
                FLd();
                for (int i = 1; i <= N_unit; i++)
                {
                    StiffnessMatrix_unit(i);
                    FIS(i);
                    for (int j = 1; j <= N_DOF_node * N_node_unit; j++)
                    {
                        for (int k = 1; k <= N_DOF_node * N_node_unit; k++)
                        {
                            // Only the lower triangle, where the row DOF is at least the column
                            // DOF, is stored; symmetry implies the rest.
                            if (IS[j] - IS[k] >= 0)
                            {
                                // Entry (row, col) sits at LD[row]-(row-col). Row 4, col 2 with
                                // LD[4]=10 gives slot 8.
                                K_1D[LD[IS[j]] - (IS[j] - IS[k])] += TK[j - 1, k - 1];
                            }
                        }
                    }
                }
                // The diagonal is replaced, not added to, by 1e25. The solved displacement is then
                // about load/1e25, effectively zero, with no renumbering of equations.
                for (int i = 1; i <= N_constraint; i++)
                {
                    int j = no_constraint[i];
                    int k = LD[j];
                    K_1D[k] = 1e25;
                }
            }

            //解方程
            void Cholesky(int n, double[] a, double[] x)
            {
                // Factorises a in place as L·D·Lᵀ, leaving L in the off-diagonal slots and D on
                // the diagonal; x enters as loads and leaves as the solution. i1 and i3 start at 0
                // only for definite assignment.
                int i, r, s, i1 = 0, i2,
                    i3 = 0, x4, x5, x6, x7, x8;
                for (i = 1; i <= n; i++)
                {
                    //前n-1消元
                    if (i != 1)
                    {
                        // nmin is the first column stored in row i, found from the row length
                        // LD[i]-LD[i-1]. When nmin equals i the row holds only its diagonal.
                        int nmin = i - (LD[i] - LD[i - 1] - 1);
                        if (nmin != i)
                        {
                            // x6 + s is the slot of entry (i, s).
                            x6 = LD[i] - i;
                            for (r = nmin; r <= i - 1; r++)
                            {
                                if (r != nmin)
                                {
                                    int nminr = r - (LD[r] - LD[r - 1] - 1);
                                    i1 = LD[i] - (i - r);
                                    // Only columns present in both row i and row r contribute, so
                                    // the sum starts at the larger of their first columns.
                                    int max;
                                    if (nminr < nmin)
                                        max = nmin;
                                    else
                                        max = nminr;
                                    i3 = LD[r] - r;
                                    if (max <= r - 1)
                                    {
                                        for (s = max; s <= r - 1; s++)
                                        {
                                            x7 = x6 + s;
                                            x8 = i3 + s;
                                            x5 = LD[s];
                                            // a[x7] is already L(i,s), a[x8] is L(r,s) and a[x5]
                                            // is D(s), so this reduces the entry to L(i,r)·D(r).
                                            a[i1] -= a[x7] * a[x5] * a[x8];
                                        }
                                    }
                                }
                                if (r == nmin)
                                {
                                    // The first column has no earlier terms; its slot is the first
                                    // slot of row i.
                                    i1 = LD[i - 1] + 1;
                                }
                                x4 = LD[r];
                                // Dividing by D(r) yields L(i,r). x[r] already holds y(r)/D(r), so
                                // the next line subtracts L(i,r)·y(r), which is forward
                                // substitution.
                                a[i1] /= a[x4];
                                x[i] -= a[i1] * a[x4] * x[r];
                            }
                            i2 = LD[i];
                            for (s = nmin; s <= i - 1; s++)
                            {
                                x4 = x6 + s;
                                i3 = LD[s];
                                // The diagonal becomes D(i) = K(i,i) − Σ L(i,s)²·D(s).
                                a[i2] -= a[x4] * a[x4] * a[i3];
                            }
                        }
                    }

                    //回代
                    i2 = LD[i];
                    // A zero or tiny pivot, as with too few constraints to stop rigid motion,
                    // gives Infinity, NaN or huge values here rather than an exception.
                    x[i] /= a[i2];
                }
                // Back substitution with Lᵀ by columns: once x[i] is final, its term is removed
                // from each x[s] in row i's span.
                for (i = n; i >= 2; i--)
                {
                    int nmin = i - (LD[i] - LD[i - 1] - 1);
                    {
                        if (nmin != i)
                        {
                            i1 = LD[i] - i;
                            for (s = nmin; s <= i - 1; s++)
                            {
                                i2 = i1 + s;
                                x[s] -= a[i2] * x[i];
                            }
                        }
                    }
                }

                //分析结果
                for (i = 1; i <= n; i++)
                {
                    // Each line shows the displacement of DOF i, in the order x1, y1, x2 and so
                    // on, then the stored entry a[i].
                    Displacement.AppendText(Convert.ToString(x[i]) + "\t" + Convert.ToString(a[i]) + "\n");
                }

            }

            //节点力和应力计算
            void InternalForce()
            {
                // TK, DB and IS hold only the last element's values, so each element is rebuilt
                // here.
                for (int mo = 1; mo <= N_unit; mo++)
                {
                    StiffnessMatrix_unit(mo);
                    FIS(mo);

                    //提取本单元节点位移
                    for (int i = 1; i <= N_DOF_node * N_node_unit; i++)
                    {
                        // After Cholesky, P holds displacements.
                        d_unit[i] = P[IS[i]];
                    }

                    //计算节点力
                    for (int i = 1; i <= N_DOF_node * N_node_unit; i++)
                    {
                        F_unit[mo, i] = 0;
                        for (int j = 1; j <= N_DOF_node * N_node_unit; j++)
                        {
                            F_unit[mo, i] += TK[i - 1, j - 1] * d_unit[j];
                        }
                    }

                    //计算单元应力和节点应力
                    for (int i = 1; i <= N_DOF_node + 1; i++)
                    {
                        // Stress is constant over a linear triangle, so the one element value is
                        // added at each of its three corners.
                        SIGUNIT[i - 1, mo] = 0;
                        for (int j = 1; j <= N_DOF_node * N_node_unit; j++)
                        {
                            SIGUNIT[i - 1, mo] += DB[i - 1, j - 1] * d_unit[j];
                        }

                        //求每个节点的应力，和为了后面求平均值记录节点相加的次数
                        for (int j = 1; j <= N_node_unit; j++)
                        {
                            SIGNODE[i - 1, no_node_unit[j, mo]] += SIGUNIT[i - 1, mo];
                        }
                    }
                    for (int j = 1; j <= N_node_unit; j++)
                    {
                        num_superimpose[no_node_unit[j, mo]]++;
                    }

                    // Prints the forces as x, y pairs per corner, then σx and σy; τxy is not
                    // printed.
                    Sigma_Box.AppendText("第" + Convert.ToString(mo) + "单元内力:" + Convert.ToString(F_unit[mo, 1]) + "\t" + Convert.ToString(F_unit[mo, 2]) + "\n"
                         + Convert.ToString(F_unit[mo, 3]) + "\t" + Convert.ToString(F_unit[mo, 4]) + "\n" + Convert.ToString(F_unit[mo, 5]) + "\t" + Convert.ToString(F_unit[mo, 6])
                         + "\n" + "x,y向正应力: " + Convert.ToString(SIGUNIT[0, mo]) + "\n" + Convert.ToString(SIGUNIT[1, mo]) + "\n");
                    for (int i = 1; i <= N_DOF_node * N_node_unit; i++)
                    {
                        PP[IS[i]] += F_unit[mo, i];
                    }
                }
                for (int i = 1; i <= N_DOF_node * N_node; i++)
                {
                    // PP minus the applied loads leaves the reaction at constrained DOFs and
                    // roughly zero at free ones.
                    P1[i] = PP[i] - P1[i];
                }
                for (int i = 1; i <= N_node; i++)
                {
                    for (int j = 1; j <= N_DOF_node; j++)
                    {
                        // DOF j of node i is at index (i-1)*N_DOF_node+j.
                        Force_node.AppendText("第" + Convert.ToString(i) + "节点第" + Convert.ToString(j) + "约束力:" + Convert.ToString(P1[(i - 1) * N_DOF_node + j]) + "\n");
                    }
                }
            }

            //单元节点应力平均化
            void Sigmaofnodes()
            {
                for (int i = 1; i <= N_node; i++)
                {
                    for (int j = 0; j < N_DOF_node + 1; j++)
                    {
                        // A node in no element has a count of 0, so 0/0 gives NaN.
                        SIGNODE[j, i] /= num_superimpose[i];
                    }
                }
            }

            //绘图
            void Graph()
            {
                // max is the largest magnitude of the chosen component, used to scale the colours.
                double max = 0;
                for (int i = 1; i <= N_unit; i++)
                {
                    if (max < Math.Abs(SIGUNIT[plot, i]))
                    {
                        max = Math.Abs(SIGUNIT[plot, i]);
                    }
                }
                for (int i = 1; i <= N_unit; i++)
                {
                    Draw(i, max);
                }
            }


            void Draw(int i, double max)
            {
                double x1 = X[no_node_unit[1, i]];
                double y1 = Y[no_node_unit[1, i]];
                double x2 = X[no_node_unit[2, i]];
                double y2 = Y[no_node_unit[2, i]];
                double x3 = X[no_node_unit[3, i]];
                double y3 = Y[no_node_unit[3, i]];
                System.Windows.Shapes.Polygon p = new System.Windows.Shapes.Polygon();
                // When every element has zero for the chosen component, all are drawn dark.
                int a = max > 0 ? Convert.ToByte(Math.Abs(SIGUNIT[plot, i]) / max * 255) : 0;
                // Positive values are red and zero or negative ones green, with brightness
                // |value|/max·255. Convert.ToByte rounds, so half of max gives 127.5, which rounds
                // to the even value 128.
                if (SIGUNIT[plot, i] > 0)
                {
                    p.Fill = new SolidColorBrush(Color.FromArgb(255, (byte)a, 0, 0));
                }
                else
                {
                    p.Fill = new SolidColorBrush(Color.FromArgb(255, 0, (byte)a, 0));
                }
                p.Stroke = System.Windows.Media.Brushes.Black;//描边颜色  
                p.StrokeThickness = 0.3;


                //  变成指定格式
                System.Windows.Point p1 = new System.Windows.Point(x1 * 50, y1 * 50);
                // Model units are scaled by 50 pixels. The canvas y axis points down, so the mesh
                // appears mirrored top to bottom.
                System.Windows.Point p2 = new System.Windows.Point(x2 * 50, y2 * 50);
                System.Windows.Point p3 = new System.Windows.Point(x3 * 50, y3 * 50);

                PointCollection collection = new PointCollection();
                collection.Add(p1);
                collection.Add(p2);
                collection.Add(p3);

                p.Points = collection;

                // Polygon joins the last point back to the first, closing the triangle.
                canvas01.Children.Add(p);
            }

            // Order matters: Scan fills every array, StructureMatrix uses them, Cholesky turns P
            // into the displacements that InternalForce reads, and averaging and drawing need
            // every element's stress.
            Scan();
            StructureMatrix();
            N = N_node * N_DOF_node;
            Cholesky(N, K_1D, P);
            InternalForce();
            Sigmaofnodes();
            Graph();
        }


    }
}
