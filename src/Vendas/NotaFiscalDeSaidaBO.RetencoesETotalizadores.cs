using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Linq.Expressions;
using Domain.Financeiro;
using Domain.ContabilidadeGerencial;
using Domain.Estoques;
using DataTransfer.DTO;
using Domain.Servicos;
using Newtonsoft.Json;

namespace Domain.Vendas
{
    public partial class NotaFiscalDeSaidaBO : BasicBO
    {
        public partial class LavouraDeOrigem: BasicBO { }

        /// <summary>
        /// Retention line of an outgoing invoice. Each setter raises Changed only when the value
        /// really differs, so assigning the same value again sends no notification.
        /// </summary>
        public class RetencaoBO : BasicBO
        {
            #region Campos privados
            private int idNota;
            private int idContaDebito;
            private string nomeDaRetencao;
            private decimal percentagem;
            private decimal valor;
            #endregion

            #region Propriedades publicas
            public int IdNota
            {
                get { return idNota; }
                set
                {
                    if (idNota != value)
                    {
                        idNota = value;
                        Changed(Cp.IdNota);
                    }
                }
            }

            public int IdContaDebito
            {
                get { return idContaDebito; }
                set
                {
                    if (idContaDebito != value)
                    {
                        idContaDebito = value;
                        Changed(Cp.IdContaDebito);
                    }
                }
            }

            public string NomeDaRetencao
            {
                get { return nomeDaRetencao; }
                set
                {
                    if (nomeDaRetencao != value)
                    {
                        nomeDaRetencao = value;
                        Changed(Cp.NomeDaRetencao);
                    }
                }
            }

            public decimal Percentagem
            {
                get { return percentagem; }
                set
                {
                    if (percentagem != value)
                    {
                        percentagem = value;
                        Changed(Cp.Percentagem);
                    }
                }
            }

            public decimal Valor
            {
                get { return valor; }
                set
                {
                    if (valor != value)
                    {
                        valor = value;
                        Changed(Cp.Valor);
                    }
                }
            }
            #endregion

            #region Métodos publicos
            /// <summary>
            /// Handler for the owning invoice's PropertyChanged that copies its Id and Repositorio
            /// into this retention. Other property names are ignored. The sender must be a
            /// NotaFiscalDeSaidaBO, because any other sender makes the cast yield null and the read
            /// throw.
            /// </summary>
            public void NotaChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        IdNota = (sender as NotaFiscalDeSaidaBO).Id;
                        break;
                    case "Repositorio":
                        repositorio = (sender as NotaFiscalDeSaidaBO).Repositorio;
                        break;
                }
            }
            #endregion
        }

        /// <summary>
        /// Plain data holder with no change notification, unlike the BasicBO classes around it.
        /// </summary>
        public class DadosAgropecuariosNFeBO
        {
            public string Tipo { get; set; }

            /// <summary>
            /// Exact, case-sensitive match on Tipo. Any other value, null included, makes both
            /// IsDefensivos and IsGuiaDeTransito false.
            /// </summary>
            public bool IsDefensivos { get => Tipo == "Defensivos"; }

            public bool IsGuiaDeTransito { get => Tipo == "Guia de Trânsito"; }

            public List<DefensivoBO> Defensivos { get; set; }

            public GuiaDeTransitoBO GuiaDeTransito { get; set; }

            public class DefensivoBO
            {
                public string NumeroDoReceituario { get; set; }
                public string CpfDoResponsavel { get; set; }
            }

            public class GuiaDeTransitoBO
            {
                public int Tipo { get; set; }
                public string UFDeEmissao { get; set; }
                public string Serie { get; set; }
                public string Numero { get; set; }
            }

            /// <summary>
            /// Builds new DTO objects instead of sharing these instances. A null GuiaDeTransito or
            /// Defensivos stays null in the DTO, and an empty Defensivos becomes an empty list.
            /// </summary>
            public DataTransfer.DTO.NotaFiscalDeSaidaDTO.DadosAgropecuariosNFeDTO ToDTO()
                => new DataTransfer.DTO.NotaFiscalDeSaidaDTO.DadosAgropecuariosNFeDTO
                {
                    Tipo = Tipo,
                    GuiaDeTransito = GuiaDeTransito == null ? null : new DataTransfer.DTO.NotaFiscalDeSaidaDTO.DadosAgropecuariosNFeDTO.GuiaDeTransitoDTO
                    {
                        Numero = GuiaDeTransito.Numero,
                        Tipo = GuiaDeTransito.Tipo,
                        Serie = GuiaDeTransito.Serie,
                        UFDeEmissao = GuiaDeTransito.UFDeEmissao
                    },
                    Defensivos = Defensivos?.Select(d => new DataTransfer.DTO.NotaFiscalDeSaidaDTO.DadosAgropecuariosNFeDTO.DefensivoDTO
                    {
                        CpfDoResponsavel = d.CpfDoResponsavel,
                        NumeroDoReceituario = d.NumeroDoReceituario
                    }).ToList()
                };
        }

        /// <summary>
        /// Totalizador do IBSCBS
        /// </summary>
        public class IBSCBSTotBO
        {
            /// <summary>
            /// Every total here and in the sub-groups is recomputed from nota.Itens on each read
            /// and never cached, so it reflects items added or changed after construction. An item
            /// whose IbsCbs is null counts as zero, and a note with no items gives 0. A decimal sum
            /// beyond decimal's range throws OverflowException.
            /// </summary>
            private readonly NotaFiscalDeSaidaBO nota;

            /// <summary>
            /// Construtor
            /// </summary>
            /// <param name="nota"></param>
            public IBSCBSTotBO(NotaFiscalDeSaidaBO nota)
            {
                this.nota = nota;
                // Sub-groups are built once and hold this same invoice reference.
                this.GIBS = new GIBS(nota);
                this.GCBS = new GCBS(nota);
            }

            /// <summary>
            /// Valor total da Base de Cálculo do IBS/CBS.
            /// </summary>
            public decimal VBCIBSCBS => nota.Itens.Sum(i => i.IbsCbs?.ValorBcIbsCbs ?? 0);

            /// <summary>
            /// Totalizador do Grupo de Valores do IBS
            /// </summary>
            public GIBS GIBS { get; }

            /// <summary>
            /// Totalizador do Grupo de Valores do CBS
            /// </summary>
            public GCBS GCBS { get; }
        }

        /// <summary>
        ///  Totalizador do Grupo de Valores Totais do IBS
        /// </summary>
        public class GIBS
        {
            /// <summary>
            /// VIBS is summed from each item's ValorIbs, not from VIBSUF plus VIBSMun, so it equals
            /// their sum only when each item's values do. Example: items with ValorIbs 10.50 and
            /// 4.25 plus one with null IbsCbs give VIBS 14.75.
            /// </summary>
            private readonly NotaFiscalDeSaidaBO nota;

            /// <summary>
            /// Construtor
            /// </summary>
            /// <param name="nota"></param>
            public GIBS(NotaFiscalDeSaidaBO nota)
            {
                this.nota = nota;
                this.GIBSUF = new GIBSUF(nota);
                this.GIBSMun = new GIBSMun(nota);
            }

            /// <summary>
            /// Totalizador do Grupo de Valores do IBS Estadual
            /// </summary>
            public GIBSUF GIBSUF { get; }

            /// <summary>
            /// Totalizador do Grupo de Valores do IBS Municipal
            /// </summary>
            public GIBSMun GIBSMun { get; }

            /// <summary>
            /// Valor Total do IBS
            /// </summary>
            public decimal VIBS => nota.Itens.Sum(i => i.IbsCbs?.ValorIbs ?? 0);

            /// <summary>
            /// Valor total de Crédito Presumido
            /// </summary>
            public decimal VCredPres => nota.Itens.Sum(i => i.IbsCbs?.ValorCredPresIbs ?? 0);

            /// <summary>
            /// Valor total de Crédito Presumido em razão da condição
            /// suspensiva do IBS
            /// </summary>
            public decimal VCredPresCondSus => nota.Itens.Sum(i => i.IbsCbs?.ValorCredPresCondSusIbs ?? 0);
        }

        /// <summary>
        /// Totalizador do Grupo de Valores do IBS UF
        /// </summary>
        public class GIBSUF
        {
            /// <summary>
            /// Sums only the UF fields of each item, with null IbsCbs counted as zero.
            /// </summary>
            private readonly NotaFiscalDeSaidaBO nota;

            /// <summary>
            /// Construtor
            /// </summary>
            /// <param name="nota"></param>
            public GIBSUF(NotaFiscalDeSaidaBO nota)
            {
                this.nota = nota;
            }

            /// <summary>
            /// Valor Total do Diferimento do IBS UF
            /// </summary>
            public decimal VDif => nota.Itens.Sum(i => i.IbsCbs?.ValorDiferimentoIbsUf ?? 0);

            /// <summary>
            /// Valor Total do Tributo Devolvido do IBS UF
            /// </summary>
            public decimal VDevTrib => nota.Itens.Sum(i => i.IbsCbs?.ValorDevolucaoTributoIbsUf ?? 0);

            /// <summary>
            /// Valor Total do IBS UF
            /// </summary>
            public decimal VIBSUF => nota.Itens.Sum(i => i.IbsCbs?.ValorIbsUf ?? 0);
        }

        /// <summary>
        /// Totalizador do Grupo de Valores do IBS Municipal
        /// </summary>
        public class GIBSMun
        {
            private readonly NotaFiscalDeSaidaBO nota;

            /// <summary>
            /// Construtor
            /// </summary>
            /// <param name="nota"></param>
            public GIBSMun(NotaFiscalDeSaidaBO nota) => this.nota = nota;

            /// <summary>
            /// Valor total do Diferimento do IBS Municipal
            /// </summary>
            public decimal VDif => nota.Itens.Sum(i => i.IbsCbs?.ValorDiferimentoIbsMunicipio ?? 0);

            /// <summary>
            /// Valor total do Devolvido do IBS Municipal
            /// </summary>
            public decimal VDevTrib => nota.Itens.Sum(i => i.IbsCbs?.ValorDevolucaoTributoIbsMunicipio ?? 0);

            /// <summary>
            /// Valor do IBS Municipal
            /// </summary>
            public decimal VIBSMun => nota.Itens.Sum(i => i.IbsCbs?.ValorIbsMunicipio ?? 0);
        }

        /// <summary>
        /// Totalizador do Grupo de Valores do CBS
        /// </summary>
        public class GCBS
        {
            /// <summary>
            /// VCBS is read from each item's ValorCbs, and VDif and VDevTrib are not subtracted
            /// from it here.
            /// </summary>
            private readonly NotaFiscalDeSaidaBO nota;

            /// <summary>
            /// Construtor
            /// </summary>
            /// <param name="nota"></param>
            public GCBS(NotaFiscalDeSaidaBO nota) => this.nota = nota;

            /// <summary>
            /// Valor total do Diferimento da CBS
            /// </summary>
            public decimal VDif => nota.Itens.Sum(i => i.IbsCbs?.ValorDiferimentoCbs ?? 0);

            /// <summary>
            /// Valor total do Tributo Devolvido da CBS
            /// </summary>
            public decimal VDevTrib => nota.Itens.Sum(i => i.IbsCbs?.ValorDevolucaoTributoCbs ?? 0);

            /// <summary>
            /// Valor do CBS
            /// </summary>
            public decimal VCBS => nota.Itens.Sum(i => i.IbsCbs?.ValorCbs ?? 0);

            /// <summary>
            /// Valor do Crédito Presumido da CBS
            /// </summary>
            public decimal VCredPres => nota.Itens.Sum(i => i.IbsCbs?.ValorCredPresCbs ?? 0);

            /// <summary>
            /// Valor do Crédito Presumido da CBS em razão da condição suspensiva
            /// </summary>
            public decimal VCredPresCondSus => nota.Itens.Sum(i => i.IbsCbs?.ValorCredPresCondSusCbs ?? 0);
        }
    }
}
