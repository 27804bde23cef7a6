/*
 * Models a purchase order as a change-notifying domain object with a header, items, installments
 * and the requisition items that each item came from. Every setter skips equal values and then
 * raises PropertyChanged. Related records are loaded on first read through the shared repository
 * and then cached. Two Atualiza overloads rebuild the whole order from either a screen DTO or an
 * integration request, and the approval, e-mail, cancellation and commitment checks run on that
 * state. Nested items and installments subscribe to the order's PropertyChanged, and origins
 * subscribe to their item's. This keeps their parent ids and repository in step once the order is
 * saved or gets a repository.
 */
using Infra.Email;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Constants.Enumeration;
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.Estoques;
using Domain.Evento;
using Domain.Financeiro;
using Domain.Vendas;
using Newtonsoft.Json;
using Domain.ContabilidadeGerencial;
using Constants.VO;
using Infra.TypeExtension;

namespace Domain.Compras
{
    /// <summary>
    /// Aggregate root for one purchase order. The nested ItemBO, Parcela and OrigemDeItem types are
    /// only linked to it through the Adiciona methods, which also wire up event subscriptions.
    /// </summary>
    public class OrdemDeCompraBO : BasicBO
    {
        /// <summary>
        /// Foreign-key ids that back lazily loaded references. When a setter changes one of them,
        /// it clears the matching cached object so that the next read reloads it.
        /// </summary>
        private int idEmpresa;
        private int idFornecedor;
        private int? idEmpenho;
        private int idMoeda;
        /// <summary>
        /// Cache for the approval-level parameter, already clamped to 0..2. A null value means it
        /// has not been read yet.
        /// </summary>
        private int? tipoDeAprovacaoRequerida;

        /// <summary>
        /// Cached related objects. A null value means not loaded yet, and the getters below fill
        /// them from the repository on first access.
        /// </summary>
        private Domain.ContabilidadeGerencial.EmpresaBO empresa;
        private Domain.Financeiro.ClienteFornecedorBO fornecedor;
        private EmpenhoBO empenho;
        private DocumentoEmMoedaEstrangeiraBO documentoEmMoedaEstrangeira;
        /// <summary>
        /// Lists loaded on first read. Nothing in this class resets them afterwards, so later
        /// changes to items or the database are not reflected until a new instance is made.
        /// </summary>
        private List<RequisicaoDeCompraBO> requisicoes;
        private List<MedicaoDeServicoBO> medicoes;
        private List<EntregaDeCompraBO> entregas;

        private string tipoDeOrdem;
        private DateTime dataDeElaboracao;
        private int? idMapa;
        private string enderecoDeEntrega;
        private string complementoDeEntrega;
        private string numeroDeEntrega;
        private string bairroDeEntrega;
        private string roteiroDeEntrega;
        private string cidadeDeEntrega;
        private string estadoDeEntrega;
        private string cepDeEntrega;
        private string enderecoDeFaturamento;
        private string complementoDeFaturamento;
        private string numeroDeFaturamento;
        private string bairroDeFaturamento;
        private string cidadeDeFaturamento;
        private string estadoDeFaturamento;
        private string cepDeFaturamento;
        private string enderecoDeCobranca;
        private string numeroDeCobranca;
        private string complementoDeCobranca;
        private string bairroDeCobranca;
        private string cidadeDeCobranca;
        private string estadoDeCobranca;
        private string cepDeCobranca;
        private string inscricaoEstadual;
        private int situacao;
        private int quantidadeDeItens;
        private string prazoDeEntrega;
        private string observacoes;
        private string condicaoDePagamento;
        private string numeroDoPedido;
        private int? idCultura;
        private decimal total;
        private int? idUnidadeDeNegocio;
        private string dadosBancarios;
        private string formaDePagamento;
        private string titulo;
        private bool paga;
        private decimal desconto;
        private decimal valorBruto;
        private int? idMoedaOriginal;
        private decimal valorLiquidoEmMoedaCorrente;
        private decimal valorDaVariacaoCambial;
        private decimal valorAtualEmMoedaCorrente;
        private int? idCiente;
        private string origem;
        private int? idOrigem;
        private int? idAnoAgricola;
        private string tag1;
        private decimal variacaoPercentualPermitida;
        private bool contratoDeServicosInterno;

        /// <summary>
        /// Get-only lists. Add through AdicionaItem and AdicionaParcela, because a plain Add skips
        /// setting IdOrdem and the repository and skips the PropertyChanged subscription.
        /// </summary>
        public List<OrdemDeCompraBO.ItemBO> Itens { get; } = new List<OrdemDeCompraBO.ItemBO>();
        public List<OrdemDeCompraBO.Parcela> Parcelas { get; } = new List<OrdemDeCompraBO.Parcela>();
        /// <summary>
        /// Setters in this class follow one pattern: compare with the stored value (ordinal for
        /// strings), return early when equal so no event fires, otherwise store and notify.
        /// </summary>
        public string TipoDeOrdem
        {
            get => tipoDeOrdem;
            set
            {
                if (string.Equals(tipoDeOrdem, value, StringComparison.Ordinal))
                    return;
                tipoDeOrdem = value;
                this.OnPropertyChanged(NomesDePropriedades.TipoDeOrdem);
            }
        }
        public DateTime DataDeElaboracao
        {
            get => dataDeElaboracao;
            set
            {
                if (DateTime.Equals(dataDeElaboracao, value))
                    return;
                dataDeElaboracao = value;
                this.OnPropertyChanged(NomesDePropriedades.DataDeElaboracao);
            }
        }
        /// <summary>
        /// Changing the company also raises Empresa and drops the cached EmpresaBO, so the Empresa
        /// getter queries the new id next time.
        /// </summary>
        public int IdEmpresa
        {
            get => idEmpresa;
            set
            {
                if (idEmpresa == value)
                    return;
                idEmpresa = value;
                this.OnPropertyChanged(NomesDePropriedades.Empresa);
                this.OnPropertyChanged(NomesDePropriedades.IdEmpresa);
                this.empresa = null;
            }
        }
        /// <summary>
        /// Same pattern as IdEmpresa: the cached supplier is discarded so Fornecedor reloads for
        /// the new id.
        /// </summary>
        public int IdFornecedor
        {
            get => idFornecedor;
            set
            {
                if (idFornecedor == value)
                    return;
                idFornecedor = value;
                this.OnPropertyChanged(NomesDePropriedades.Fornecedor);
                this.OnPropertyChanged(NomesDePropriedades.IdFornecedor);
                this.fornecedor = null;
            }
        }
        /// <summary>
        /// For int? values, int.Equals resolves to the static object.Equals. Two nulls count as
        /// equal, and null against any number counts as different.
        /// </summary>
        public int? IdMapa
        {
            get => idMapa;
            set
            {
                if (int.Equals(idMapa, value))
                    return;
                idMapa = value;
                this.OnPropertyChanged(NomesDePropriedades.IdMapa);
            }
        }
        public string EnderecoDeEntrega
        {
            get => enderecoDeEntrega;
            set
            {
                if (string.Equals(enderecoDeEntrega, value, StringComparison.Ordinal))
                    return;
                enderecoDeEntrega = value;
                this.OnPropertyChanged(NomesDePropriedades.EnderecoDeEntrega);
            }
        }
        public string ComplementoDeEntrega
        {
            get => complementoDeEntrega;
            set
            {
                if (string.Equals(complementoDeEntrega, value, StringComparison.Ordinal))
                    return;
                complementoDeEntrega = value;
                this.OnPropertyChanged(NomesDePropriedades.ComplementoDeEntrega);
            }
        }
        public string NumeroDeEntrega
        {
            get => numeroDeEntrega;
            set
            {
                if (string.Equals(numeroDeEntrega, value, StringComparison.Ordinal))
                    return;
                numeroDeEntrega = value;
                this.OnPropertyChanged(NomesDePropriedades.NumeroDeEntrega);
            }
        }
        public string BairroDeEntrega
        {
            get => bairroDeEntrega;
            set
            {
                if (string.Equals(bairroDeEntrega, value, StringComparison.Ordinal))
                    return;
                bairroDeEntrega = value;
                this.OnPropertyChanged(NomesDePropriedades.BairroDeEntrega);
            }
        }
        public string RoteiroDeEntrega
        {
            get => roteiroDeEntrega;
            set
            {
                if (string.Equals(roteiroDeEntrega, value, StringComparison.Ordinal))
                    return;
                roteiroDeEntrega = value;
                this.OnPropertyChanged(NomesDePropriedades.RoteiroDeEntrega);
            }
        }
        public string CidadeDeEntrega
        {
            get => cidadeDeEntrega;
            set
            {
                if (string.Equals(cidadeDeEntrega, value, StringComparison.Ordinal))
                    return;
                cidadeDeEntrega = value;
                this.OnPropertyChanged(NomesDePropriedades.CidadeDeEntrega);
            }
        }
        public string EstadoDeEntrega
        {
            get => estadoDeEntrega;
            set
            {
                if (string.Equals(estadoDeEntrega, value, StringComparison.Ordinal))
                    return;
                estadoDeEntrega = value;
                this.OnPropertyChanged(NomesDePropriedades.EstadoDeEntrega);
            }
        }
        public string CepDeEntrega
        {
            get => cepDeEntrega;
            set
            {
                if (string.Equals(cepDeEntrega, value, StringComparison.Ordinal))
                    return;
                cepDeEntrega = value;
                this.OnPropertyChanged(NomesDePropriedades.CepDeEntrega);
            }
        }
        public string EnderecoDeFaturamento
        {
            get => enderecoDeFaturamento;
            set
            {
                if (string.Equals(enderecoDeFaturamento, value, StringComparison.Ordinal))
                    return;
                enderecoDeFaturamento = value;
                this.OnPropertyChanged(NomesDePropriedades.EnderecoDeFaturamento);
            }
        }
        public string ComplementoDeFaturamento
        {
            get => complementoDeFaturamento;
            set
            {
                if (string.Equals(complementoDeFaturamento, value, StringComparison.Ordinal))
                    return;
                complementoDeFaturamento = value;
                this.OnPropertyChanged(NomesDePropriedades.ComplementoDeFaturamento);
            }
        }
        public string NumeroDeFaturamento
        {
            get => numeroDeFaturamento;
            set
            {
                if (string.Equals(numeroDeFaturamento, value, StringComparison.Ordinal))
                    return;
                numeroDeFaturamento = value;
                this.OnPropertyChanged(NomesDePropriedades.NumeroDeFaturamento);
            }
        }
        public string BairroDeFaturamento
        {
            get => bairroDeFaturamento;
            set
            {
                if (string.Equals(bairroDeFaturamento, value, StringComparison.Ordinal))
                    return;
                bairroDeFaturamento = value;
                this.OnPropertyChanged(NomesDePropriedades.BairroDeFaturamento);
            }
        }
        public string CidadeDeFaturamento
        {
            get => cidadeDeFaturamento;
            set
            {
                if (string.Equals(cidadeDeFaturamento, value, StringComparison.Ordinal))
                    return;
                cidadeDeFaturamento = value;
                this.OnPropertyChanged(NomesDePropriedades.CidadeDeFaturamento);
            }
        }
        public string EstadoDeFaturamento
        {
            get => estadoDeFaturamento;
            set
            {
                if (string.Equals(estadoDeFaturamento, value, StringComparison.Ordinal))
                    return;
                estadoDeFaturamento = value;
                this.OnPropertyChanged(NomesDePropriedades.EstadoDeFaturamento);
            }
        }
        public string CepDeFaturamento
        {
            get => cepDeFaturamento;
            set
            {
                if (string.Equals(cepDeFaturamento, value, StringComparison.Ordinal))
                    return;
                cepDeFaturamento = value;
                this.OnPropertyChanged(NomesDePropriedades.CepDeFaturamento);
            }
        }
        public string EnderecoDeCobranca
        {
            get => enderecoDeCobranca;
            set
            {
                if (string.Equals(enderecoDeCobranca, value, StringComparison.Ordinal))
                    return;
                enderecoDeCobranca = value;
                this.OnPropertyChanged(NomesDePropriedades.EnderecoDeCobranca);
            }
        }
        public string NumeroDeCobranca
        {
            get => numeroDeCobranca;
            set
            {
                if (string.Equals(numeroDeCobranca, value, StringComparison.Ordinal))
                    return;
                numeroDeCobranca = value;
                this.OnPropertyChanged(NomesDePropriedades.NumeroDeCobranca);
            }
        }
        public string ComplementoDeCobranca
        {
            get => complementoDeCobranca;
            set
            {
                if (string.Equals(complementoDeCobranca, value, StringComparison.Ordinal))
                    return;
                complementoDeCobranca = value;
                this.OnPropertyChanged(NomesDePropriedades.ComplementoDeCobranca);
            }
        }
        public string BairroDeCobranca
        {
            get => bairroDeCobranca;
            set
            {
                if (string.Equals(bairroDeCobranca, value, StringComparison.Ordinal))
                    return;
                bairroDeCobranca = value;
                this.OnPropertyChanged(NomesDePropriedades.BairroDeCobranca);
            }
        }
        public string CidadeDeCobranca
        {
            get => cidadeDeCobranca;
            set
            {
                if (string.Equals(cidadeDeCobranca, value, StringComparison.Ordinal))
                    return;
                cidadeDeCobranca = value;
                this.OnPropertyChanged(NomesDePropriedades.CidadeDeCobranca);
            }
        }
        public string EstadoDeCobranca
        {
            get => estadoDeCobranca;
            set
            {
                if (string.Equals(estadoDeCobranca, value, StringComparison.Ordinal))
                    return;
                estadoDeCobranca = value;
                this.OnPropertyChanged(NomesDePropriedades.EstadoDeCobranca);
            }
        }
        public string CepDeCobranca
        {
            get => cepDeCobranca;
            set
            {
                if (string.Equals(cepDeCobranca, value, StringComparison.Ordinal))
                    return;
                cepDeCobranca = value;
                this.OnPropertyChanged(NomesDePropriedades.CepDeCobranca);
            }
        }
        public string InscricaoEstadual
        {
            get => inscricaoEstadual;
            set
            {
                if (string.Equals(inscricaoEstadual, value, StringComparison.Ordinal))
                    return;
                inscricaoEstadual = value;
                this.OnPropertyChanged(NomesDePropriedades.InscricaoEstadual);
            }
        }
        /// <summary>
        /// Raises the derived flags and the description as well, because they are computed from
        /// Situacao and have no setters of their own.
        /// </summary>
        public int Situacao
        {
            get => situacao;
            set
            {
                if (situacao == value)
                    return;
                situacao = value;
                this.OnPropertyChanged(NomesDePropriedades.IsAguardandoAprovacao);
                this.OnPropertyChanged(NomesDePropriedades.IsAprovada);
                this.OnPropertyChanged(NomesDePropriedades.IsCancelada);
                this.OnPropertyChanged(NomesDePropriedades.DescricaoDaSituacao);
                this.OnPropertyChanged(NomesDePropriedades.Situacao);
            }
        }
        public int QuantidadeDeItens
        {
            get => quantidadeDeItens;
            set
            {
                if (quantidadeDeItens == value)
                    return;
                quantidadeDeItens = value;
                this.OnPropertyChanged(NomesDePropriedades.QuantidadeDeItens);
            }
        }
        public string PrazoDeEntrega
        {
            get => prazoDeEntrega;
            set
            {
                if (string.Equals(prazoDeEntrega, value, StringComparison.Ordinal))
                    return;
                prazoDeEntrega = value;
                this.OnPropertyChanged(NomesDePropriedades.PrazoDeEntrega);
            }
        }
        public string Observacoes
        {
            get => observacoes;
            set
            {
                if (string.Equals(observacoes, value, StringComparison.Ordinal))
                    return;
                observacoes = value;
                this.OnPropertyChanged(NomesDePropriedades.Observacoes);
            }
        }
        public string CondicaoDePagamento
        {
            get => condicaoDePagamento;
            set
            {
                if (string.Equals(condicaoDePagamento, value, StringComparison.Ordinal))
                    return;
                condicaoDePagamento = value;
                this.OnPropertyChanged(NomesDePropriedades.CondicaoDePagamento);
            }
        }
        public string NumeroDoPedido
        {
            get => numeroDoPedido;
            set
            {
                if (string.Equals(numeroDoPedido, value, StringComparison.Ordinal))
                    return;
                numeroDoPedido = value;
                this.OnPropertyChanged(NomesDePropriedades.NumeroDoPedido);
            }
        }
        public int? IdCultura
        {
            get => idCultura;
            set
            {
                if (int.Equals(idCultura, value))
                    return;
                idCultura = value;
                this.OnPropertyChanged(NomesDePropriedades.IdCultura);
            }
        }
        /// <summary>
        /// Total is stored as given. Only AtualizaPercentagensDeDescontoDORNEVO recomputes it from
        /// the items, and Atualiza(OrdemDeCompraIntegracaoRequestDTO) takes it from the request's
        /// ValorLiquido.
        /// </summary>
        public decimal Total
        {
            get => total;
            set
            {
                if (decimal.Equals(total, value))
                    return;
                total = value;
                this.OnPropertyChanged(NomesDePropriedades.Total);
            }
        }
        public int? IdUnidadeDeNegocio
        {
            get => idUnidadeDeNegocio;
            set
            {
                if (int.Equals(idUnidadeDeNegocio, value))
                    return;
                idUnidadeDeNegocio = value;
                this.OnPropertyChanged(NomesDePropriedades.IdUnidadeDeNegocio);
            }
        }
        public string DadosBancarios
        {
            get => dadosBancarios;
            set
            {
                if (string.Equals(dadosBancarios, value, StringComparison.Ordinal))
                    return;
                dadosBancarios = value;
                this.OnPropertyChanged(NomesDePropriedades.DadosBancarios);
            }
        }
        public string FormaDePagamento
        {
            get => formaDePagamento;
            set
            {
                if (string.Equals(formaDePagamento, value, StringComparison.Ordinal))
                    return;
                formaDePagamento = value;
                this.OnPropertyChanged(NomesDePropriedades.FormaDePagamento);
            }
        }
        public string Titulo
        {
            get => titulo;
            set
            {
                if (string.Equals(titulo, value, StringComparison.Ordinal))
                    return;
                titulo = value;
                this.OnPropertyChanged(NomesDePropriedades.Titulo);
            }
        }
        public bool Paga
        {
            get => paga;
            set
            {
                if (paga == value)
                    return;
                paga = value;
                this.OnPropertyChanged(NomesDePropriedades.Paga);
            }
        }
        public decimal Desconto
        {
            get => desconto;
            set
            {
                if (decimal.Equals(desconto, value))
                    return;
                desconto = value;
                this.OnPropertyChanged(NomesDePropriedades.Desconto);
            }
        }
        public decimal ValorBruto
        {
            get => valorBruto;
            set
            {
                if (decimal.Equals(valorBruto, value))
                    return;
                valorBruto = value;
                this.OnPropertyChanged(NomesDePropriedades.ValorBruto);
            }
        }
        /// <summary>
        /// The first currency ever assigned is also written to IdMoedaOriginal, and later changes
        /// leave that value alone. It notifies DocumentoEmMoedaEstrangeira but does not clear the
        /// cached document.
        /// </summary>
        public int IdMoeda
        {
            get => idMoeda;
            set
            {
                if (idMoeda == value)
                    return;
                idMoeda = value;
                this.OnPropertyChanged(NomesDePropriedades.DocumentoEmMoedaEstrangeira);
                this.OnPropertyChanged(NomesDePropriedades.IdMoeda);
                if (!this.IdMoedaOriginal.HasValue)
                    this.IdMoedaOriginal = value;
            }
        }
        /// <summary>
        /// Private setter: only the IdMoeda setter writes it, and only while it is still null.
        /// </summary>
        public int? IdMoedaOriginal
        {
            get => idMoedaOriginal;
            private set
            {
                if (int.Equals(idMoedaOriginal, value))
                    return;
                idMoedaOriginal = value;
                this.OnPropertyChanged(NomesDePropriedades.IdMoedaOriginal);
            }
        }
        public decimal ValorLiquidoEmMoedaCorrente
        {
            get => valorLiquidoEmMoedaCorrente;
            set
            {
                if (decimal.Equals(valorLiquidoEmMoedaCorrente, value))
                    return;
                valorLiquidoEmMoedaCorrente = value;
                this.OnPropertyChanged(NomesDePropriedades.ValorLiquidoEmMoedaCorrente);
            }
        }
        public decimal ValorDaVariacaoCambial
        {
            get => valorDaVariacaoCambial;
            set
            {
                if (decimal.Equals(valorDaVariacaoCambial, value))
                    return;
                valorDaVariacaoCambial = value;
                this.OnPropertyChanged(NomesDePropriedades.ValorDaVariacaoCambial);
            }
        }
        public decimal ValorAtualEmMoedaCorrente
        {
            get => valorAtualEmMoedaCorrente;
            set
            {
                if (decimal.Equals(valorAtualEmMoedaCorrente, value))
                    return;
                valorAtualEmMoedaCorrente = value;
                this.OnPropertyChanged(NomesDePropriedades.ValorAtualEmMoedaCorrente);
            }
        }
        public int? IdCiente
        {
            get => idCiente;
            set
            {
                if (int.Equals(idCiente, value))
                    return;
                idCiente = value;
                this.OnPropertyChanged(NomesDePropriedades.IdCiente);
            }
        }
        public string Origem
        {
            get => origem;
            set
            {
                if (string.Equals(origem, value, StringComparison.Ordinal))
                    return;
                origem = value;
                this.OnPropertyChanged(NomesDePropriedades.Origem);
            }
        }
        public int? IdOrigem
        {
            get => idOrigem;
            set
            {
                if (int.Equals(idOrigem, value))
                    return;
                idOrigem = value;
                this.OnPropertyChanged(NomesDePropriedades.IdOrigem);
            }
        }
        /// <summary>
        /// Clears the cached EmpenhoBO so that Empenho and ValidaEmpenho read the newly selected
        /// commitment.
        /// </summary>
        public int? IdEmpenho
        {
            get => idEmpenho;
            set
            {
                if (int.Equals(idEmpenho, value))
                    return;
                idEmpenho = value;
                this.OnPropertyChanged(NomesDePropriedades.Empenho);
                this.OnPropertyChanged(NomesDePropriedades.IdEmpenho);
                this.empenho = null;
            }
        }
        public int? IdAnoAgricola
        {
            get => idAnoAgricola;
            set
            {
                if (int.Equals(idAnoAgricola, value))
                    return;
                idAnoAgricola = value;
                this.OnPropertyChanged(NomesDePropriedades.IdAnoAgricola);
            }
        }
        public string Tag1
        {
            get => tag1;
            set
            {
                if (string.Equals(tag1, value, StringComparison.Ordinal))
                    return;
                tag1 = value;
                this.OnPropertyChanged(NomesDePropriedades.Tag1);
            }
        }
        public decimal VariacaoPercentualPermitida
        {
            get => variacaoPercentualPermitida;
            set
            {
                if (decimal.Equals(variacaoPercentualPermitida, value))
                    return;
                variacaoPercentualPermitida = value;
                this.OnPropertyChanged(NomesDePropriedades.VariacaoPercentualPermitida);
            }
        }
        public bool IsContratoDeServicosInterno
        {
            get => contratoDeServicosInterno;
            set
            {
                if (contratoDeServicosInterno == value)
                    return;
                contratoDeServicosInterno = value;
                this.OnPropertyChanged(NomesDePropriedades.IsContratoDeServicosInterno);
            }
        }
        /// <summary>
        /// Loads the supplier once by idFornecedor and throws when no record exists. The repository
        /// must be set before the first read. An existing repository on the loaded object is kept,
        /// and otherwise this order's repository is given to it.
        /// </summary>
        public ClienteFornecedorBO Fornecedor
        {
            get
            {
                if (this.fornecedor != null)
                    return this.fornecedor;
                this.fornecedor = this.repositorio.ClientesFornecedores.Consulta(this.idFornecedor);
                if (this.fornecedor == null)
                    throw new Exception("Fornecedor não encontrado!");
                this.fornecedor.Repositorio = this.fornecedor.Repositorio ?? this.repositorio;
                return this.fornecedor;
            }
        }
        /// <summary>
        /// Unlike the other lazy getters, this one checks for a missing repository first and
        /// reports it with its own message before querying the company.
        /// </summary>
        public EmpresaBO Empresa
        {
            get
            {
                if (this.empresa != null)
                    return this.empresa;
                if (this.repositorio == null)
                    throw new Exception("Repositório não disponível!");
                this.empresa = this.repositorio.Empresas.ConsultaEmpresa(this.idEmpresa);
                if (this.empresa == null)
                    throw new Exception("Empresa não encontrada!");
                this.empresa.Repositorio = this.empresa.Repositorio ?? this.repositorio;
                return this.empresa;
            }
        }
        /// <summary>
        /// Returns null when no commitment id is set. Otherwise it loads the commitment once and
        /// always overwrites the loaded object's repository with this order's.
        /// </summary>
        public EmpenhoBO Empenho
        {
            get
            {
                if (this.empenho != null)
                    return this.empenho;
                if (!this.IdEmpenho.HasValue)
                    return null;
                this.empenho = this.repositorio.Empenhos.ConsultaEmpenho(this.idEmpenho.Value);
                this.empenho.Repositorio = this.repositorio;
                return this.empenho;
            }
        }
        /// <summary>
        /// Returns null without a query when IdMoeda is 1 or the order is unsaved (Id 0). A null
        /// lookup result is not cached, so each later read queries again. The "Ordem de Compra" key
        /// must match the TipoDeDocumento written in the integration Atualiza.
        /// </summary>
        public DocumentoEmMoedaEstrangeiraBO DocumentoEmMoedaEstrangeira
        {
            get
            {
                if (this.documentoEmMoedaEstrangeira != null)
                    return this.documentoEmMoedaEstrangeira;
                if (this.IdMoeda == 1)
                    return null;
                if (this.Id == 0)
                    return null;
                this.documentoEmMoedaEstrangeira = this.repositorio.DocumentosEmMoedaEstrangeira.Consulta("Ordem de Compra", this.Id);
                if (this.documentoEmMoedaEstrangeira != null)
                    this.documentoEmMoedaEstrangeira.Repositorio = this.repositorio;
                return this.documentoEmMoedaEstrangeira;
            }
        }
        /// <summary>
        /// Gathers the IdItemDeRequisicao of every origin across all items, repeats included, and
        /// asks the repository for the requisitions that contain them. With no origins, an empty
        /// list is cached and the repository is not touched.
        /// </summary>
        public List<RequisicaoDeCompraBO> Requisicoes
        {
            get
            {
                if (this.requisicoes != null)
                    return this.requisicoes;
                List<int> idsItensDeRequisicao = new List<int>();
                foreach (ItemBO item in this.Itens)
                {
                    if (item.Origens != null && item.Origens.Any())
                        idsItensDeRequisicao.AddRange(item.Origens.Select(o => o.IdItemDeRequisicao));
                }

                if (!idsItensDeRequisicao.Any())
                {
                    this.requisicoes = new List<RequisicaoDeCompraBO>();
                    return this.requisicoes;
                }
                this.requisicoes = this.repositorio.RequisicoesDeCompras.ListaRequisicoesContendo(idsItensDeRequisicao);
                // Associa is applied to the loaded list, as it is for Medicoes and Entregas.
                this.repositorio.Associa(this.requisicoes);
                return this.requisicoes;
            }
        }
        /// <summary>
        /// Loaded by this order's Id, so an unsaved order (Id 0) queries with 0. The result is
        /// cached like Requisicoes.
        /// </summary>
        public List<MedicaoDeServicoBO> Medicoes
        {
            get
            {
                if (this.medicoes != null)
                    return this.medicoes;
                this.medicoes = this.repositorio.MedicoesDeServicos.ListaMedicoesDeOrdemDeCompra(this.Id);
                this.repositorio.Associa(this.medicoes);
                return this.medicoes;
            }
        }
        public List<EntregaDeCompraBO> Entregas
        {
            get
            {
                if (this.entregas != null)
                    return this.entregas;
                this.entregas = this.repositorio.EntregasDeCompras.ListaEntregasDeOrdemDeCompra(this.Id);
                this.repositorio.Associa(this.entregas);
                return this.entregas;
            }
        }
        /// <summary>
        /// Not cached: every read runs a new transaction query for module "ORDENS DE COMPRAS" and
        /// keeps entries whose Transacao is exactly "APROVAÇÃO". Aprova reads it more than once.
        /// </summary>
        public List<TransacaoRealizadaBO> Aprovacoes
        {
            get
            {
                return this.repositorio.TransacoesRealizadas.ListaTransacoes("ORDENS DE COMPRAS", this.Id).Where(t => t.Transacao == "APROVAÇÃO").ToList();
            }
        }
        public bool IsAguardandoAprovacao => this.Situacao == (int)SituacaoDeOrdemDeCompra.AguardandoAprovacao;
        public bool IsAprovada => this.Situacao == (int)SituacaoDeOrdemDeCompra.Aprovada;
        public bool IsCancelada => this.Situacao == (int)SituacaoDeOrdemDeCompra.Cancelada;
        /// <summary>
        /// Casts the stored int to the enum and returns the enum member's description text.
        /// </summary>
        public string DescricaoDaSituacao => DescriptionEnum.GetDescription((SituacaoDeOrdemDeCompra)this.Situacao);
        /// <summary>
        /// Lists only persisted item ids. Items still at Id 0 or below are skipped.
        /// </summary>
        public List<int> IdsItens
        {
            get
            {
                return this.Itens != null ? this.Itens.Where(i => i.Id > 0).Select(i => i.Id).ToList() : new List<int>();
            }
        }
        /// <summary>
        /// Reads ALCADA_APROVACAO_COMPRAS once and clamps it. For example, 5 becomes 2 and -1
        /// becomes 0. 0 means no approval limit, 1 means one limit-checked approval and 2 means two
        /// approvals by different users.
        /// </summary>
        public int TipoDeAprovacaoRequerida
        {
            get
            {
                if (this.tipoDeAprovacaoRequerida.HasValue)
                    return this.tipoDeAprovacaoRequerida.Value;
                this.tipoDeAprovacaoRequerida = this.repositorio.ParametrosDeSistema.ValorDeParametroAsInt("ALCADA_APROVACAO_COMPRAS");
                if (this.tipoDeAprovacaoRequerida < 0)
                    this.tipoDeAprovacaoRequerida = 0;
                if (this.tipoDeAprovacaoRequerida > 2)
                    this.tipoDeAprovacaoRequerida = 2;
                return this.tipoDeAprovacaoRequerida.Value;
            }
        }
        /// <summary>
        /// Any level above zero turns on the per-user value limit check in Aprova.
        /// </summary>
        public bool IsAprovacaoPorAlcada => this.TipoDeAprovacaoRequerida > 0;
        public bool IsRequerDuplaAlcada => this.TipoDeAprovacaoRequerida == 2;
        /// <summary>
        /// True once any approval transaction exists for this order. Each call queries the
        /// repository through Aprovacoes.
        /// </summary>
        public bool IsJaPossuiPrimeiraAprovacao => this.Aprovacoes.Any();

        /// <summary>
        /// Links the item to this order. It copies the current Id and repository and subscribes
        /// item.OrdemChanged, so the item follows later Id or Repositorio notifications from the
        /// order. Adding the same item twice lists it twice and subscribes twice.
        /// </summary>
        public void AdicionaItem(OrdemDeCompraBO.ItemBO item)
        {
            this.Itens.Add(item);
            item.IdOrdem = this.Id;
            item.Repositorio = this.repositorio;
            this.PropertyChanged += new PropertyChangedEventHandler(item.OrdemChanged);
        }
        /// <summary>
        /// Same linking as AdicionaItem, for installments.
        /// </summary>
        public void AdicionaParcela(OrdemDeCompraBO.Parcela parcela)
        {
            this.Parcelas.Add(parcela);
            parcela.IdOrdem = this.Id;
            parcela.Repositorio = this.repositorio;
            this.PropertyChanged += new PropertyChangedEventHandler(parcela.OrdemChanged);
        }
        public void AdicionaItens(IEnumerable<OrdemDeCompraBO.ItemBO> itens)
        {
            foreach (OrdemDeCompraBO.ItemBO item in itens)
                this.AdicionaItem(item);
        }
        public void AdicionaParcelas(IEnumerable<OrdemDeCompraBO.Parcela> parcelas)
        {
            foreach (OrdemDeCompraBO.Parcela parcela in parcelas)
                this.AdicionaParcela(parcela);
        }
        /// <summary>
        /// Groups incoming origins by IdItemDeOrdem and gives each item the group for its Id. The
        /// lookup returns an empty group for a missing key, so origins whose IdItemDeOrdem matches
        /// no item are dropped.
        /// </summary>
        public void AdicionaOrigens(IEnumerable<OrdemDeCompraBO.OrigemDeItem> origens)
        {
            var origensPorItem = origens.ToLookup(o => o.IdItemDeOrdem);
            foreach (OrdemDeCompraBO.ItemBO item in this.Itens)
            {
                IEnumerable<OrdemDeCompraBO.OrigemDeItem> origensDoItem = origensPorItem[item.Id];
                if (origensDoItem.Any())
                    item.AdicionaOrigens(origensDoItem);
            }
        }

        /// <summary>
        /// Overwrites the whole order from the screen DTO. The three address objects, Empresa,
        /// Fornecedor and Itens are dereferenced without null checks, so the caller must supply
        /// them. Existing items and installments are reused when their Id matches, and those absent
        /// from the DTO leave the order.
        /// </summary>
        public void Atualiza(DataTransfer.DTO.OrdemDeCompraDTO ordemDTO)
        {
            this.BairroDeEntrega = ordemDTO.EnderecoDeEntrega.Bairro;
            this.CepDeEntrega = ordemDTO.EnderecoDeEntrega.Cep;
            this.CidadeDeEntrega = ordemDTO.EnderecoDeEntrega.Cidade;
            this.ComplementoDeEntrega = ordemDTO.EnderecoDeEntrega.Complemento;
            this.EnderecoDeEntrega = ordemDTO.EnderecoDeEntrega.Logradouro;
            this.EstadoDeEntrega = ordemDTO.EnderecoDeEntrega.Estado;
            this.NumeroDeEntrega = ordemDTO.EnderecoDeEntrega.Numero;
            this.BairroDeFaturamento = ordemDTO.EnderecoDeFaturamento.Bairro;
            this.CepDeFaturamento = ordemDTO.EnderecoDeFaturamento.Cep;
            this.CidadeDeFaturamento = ordemDTO.EnderecoDeFaturamento.Cidade;
            this.ComplementoDeFaturamento = ordemDTO.EnderecoDeFaturamento.Complemento;
            this.EnderecoDeFaturamento = ordemDTO.EnderecoDeFaturamento.Logradouro;
            this.EstadoDeFaturamento = ordemDTO.EnderecoDeFaturamento.Estado;
            this.NumeroDeFaturamento = ordemDTO.EnderecoDeFaturamento.Numero;
            this.BairroDeCobranca = ordemDTO.EnderecoDeCobranca.Bairro;
            // Only the billing ZIP code is normalised. Hyphens are removed, so "12345-678" becomes
            // "12345678", and null becomes an empty string. The delivery and invoicing ZIP codes
            // are copied unchanged.
            this.CepDeCobranca = string.IsNullOrEmpty(ordemDTO.EnderecoDeCobranca.Cep) ? string.Empty : ordemDTO.EnderecoDeCobranca.Cep.Replace("-", "");
            this.CidadeDeCobranca = ordemDTO.EnderecoDeCobranca.Cidade;
            this.ComplementoDeCobranca = ordemDTO.EnderecoDeCobranca.Complemento;
            this.EnderecoDeCobranca = ordemDTO.EnderecoDeCobranca.Logradouro;
            this.EstadoDeCobranca = ordemDTO.EnderecoDeCobranca.Estado;
            this.NumeroDeCobranca = ordemDTO.EnderecoDeCobranca.Numero;
            this.CondicaoDePagamento = ordemDTO.CondicaoDePagamento;
            this.DadosBancarios = ordemDTO.DadosBancarios;
            this.DataDeElaboracao = ordemDTO.Data;
            this.Desconto = ordemDTO.Desconto;
            this.FormaDePagamento = ordemDTO.FormaDePagamento;
            this.IdAnoAgricola = ordemDTO.IdAnoAgricola;
            this.IdCiente = ordemDTO.IdCliente;
            this.IdCultura = ordemDTO.IdCultura;
            this.IdEmpenho = ordemDTO.IdEmpenho;
            this.IdEmpresa = ordemDTO.Empresa.Id;
            this.IdFornecedor = ordemDTO.Fornecedor.Id;
            this.IdMapa = ordemDTO.IdMapa;
            // On the first assignment this also fixes IdMoedaOriginal through the IdMoeda setter.
            this.IdMoeda = ordemDTO.IdMoeda;
            this.IdUnidadeDeNegocio = ordemDTO.IdUnidadeDeNegocio;
            this.InscricaoEstadual = ordemDTO.InscricaoEstadual;
            this.IsContratoDeServicosInterno = ordemDTO.IsContratoDeServicosInterno;
            this.NumeroDoPedido = ordemDTO.NumeroDoPedido;
            this.Observacoes = ordemDTO.Observacoes;
            this.PrazoDeEntrega = ordemDTO.PrazoDeEntrega;
            // Counted from the DTO's item list, not from this.Itens, which is rebuilt further
            // down.
            this.QuantidadeDeItens = ordemDTO.Itens.Count;
            this.RoteiroDeEntrega = ordemDTO.Roteiro;
            // Aprovar forces Aprovada. Otherwise a new order (IdOrdem 0) starts as
            // AguardandoAprovacao, and an existing one keeps its current situation. For example,
            // an edit with Aprovar false and IdOrdem 12 leaves Situacao unchanged.
            this.Situacao = ordemDTO.Aprovar ? (int)SituacaoDeOrdemDeCompra.Aprovada : (ordemDTO.IdOrdem == 0 ? (int)SituacaoDeOrdemDeCompra.AguardandoAprovacao : this.Situacao);
            this.Tag1 = ordemDTO.Tag1;

            this.TipoDeOrdem = ordemDTO.TipoDeOrdem;
            this.Titulo = ordemDTO.Titulo;
            this.Total = ordemDTO.Total;
            this.ValorAtualEmMoedaCorrente = ordemDTO.ValorAtualEmMoedaCorrente;
            this.ValorDaVariacaoCambial = ordemDTO.ValorDaVariacaoCambial;
            this.ValorLiquidoEmMoedaCorrente = ordemDTO.ValorLiquidoEmMoedaCorrente;
            // The gross value is the sum of the DTO items' ValorBruto. Total, Desconto and the
            // currency values are taken from the DTO as given, without being checked against the
            // items.
            this.ValorBruto = ordemDTO.Itens.Sum(i => i.ValorBruto);
            this.VariacaoPercentualPermitida = ordemDTO.VariacaoPercentualPermitida;

            // Indexes the current items by Id so matching ones can be reused. ToDictionary throws
            // if two current items share an Id, for example two unsaved items at Id 0.
            Dictionary<int, OrdemDeCompraBO.ItemBO> itensPorId = this.Itens.ToDictionary(i => i.Id);
            // Unsubscribes before clearing because AdicionaItem subscribes again below. Without
            // this, a reused item would receive each order notification twice.
            this.Itens.ForEach(i => this.PropertyChanged -= i.OrdemChanged);
            this.Itens.Clear();
            foreach (DataTransfer.DTO.OrdemDeCompraDTO.Item itemDTO in ordemDTO.Itens)
            {
                // A DTO item with an Id not found in the index, including 0, gets a new ItemBO. A
                // matched one keeps its object and its cached unit of measure unless
                // IdUnidadeDeMedida changes.
                OrdemDeCompraBO.ItemBO item = itensPorId.ContainsKey(itemDTO.Id) ? itensPorId[itemDTO.Id] : new OrdemDeCompraBO.ItemBO();
                item.Aplicacao = itemDTO.Aplicacao;
                item.IdCultura = itemDTO.IdCultura;
                item.Desconto = itemDTO.Desconto;
                item.Destino = itemDTO.Destino;
                item.Especificacao = itemDTO.Especificacao;
                item.IdItemDeEstoque = itemDTO.IdItemDeEstoque;
                item.IdItemDeImobilizado = itemDTO.IdItemDeImobilizado;
                item.IdOperacaoAgricola = itemDTO.IdOperacaoAgricola;
                // This value is temporary, because AdicionaItem below overwrites IdOrdem with this
                // order's Id.
                item.IdOrdem = itemDTO.IdOrdem;
                item.IdUnidadeDeMedida = itemDTO.IdUnidadeDeMedida;
                item.NomeDoItem = itemDTO.NomeDoItem;
                item.Observacoes = itemDTO.Observacoes;
                // A missing unit price becomes 0.
                item.PrecoUnitario = itemDTO.PrecoUnitario.GetValueOrDefault();
                item.Prioridade = itemDTO.Prioridade;
                item.Quantidade = itemDTO.Quantidade;
                item.Referencia = itemDTO.Referencia;
                item.ReferenciaAlternativa = itemDTO.ReferenciaAlternativa;
                item.ValorBruto = itemDTO.ValorBruto;
                item.ValorDaCompra = itemDTO.ValorDaCompra;
                item.ValorNaoReembolsavel = itemDTO.ValorNaoReembolsavel;
                item.ValorRateioDesconto = itemDTO.ValorRateioDesconto;
                item.ValorUnitarioMedio = itemDTO.ValorUnitarioMedio;
                // Drops all current origins and their subscriptions, so each item's origin list
                // ends up exactly as listed in the DTO.
                item.RemoveOrigens(item.Origens);
                foreach (DataTransfer.DTO.OrdemDeCompraDTO.OrigemDeItem origemDTO in itemDTO.Origens)
                {
                    OrdemDeCompraBO.OrigemDeItem origem = new OrdemDeCompraBO.OrigemDeItem()
                    {
                        Id = origemDTO.Id,
                        IdItemDeOrdem = origemDTO.IdItemDeOrdem,
                        IdItemDeRequisicao = origemDTO.IdItemDeRequisicao,
                        Quantidade = origemDTO.Quantidade
                    };
                    // AdicionaOrigem replaces the DTO's IdItemDeOrdem with the item's current Id
                    // and subscribes the origin to the item's changes.
                    item.AdicionaOrigem(origem);
                }
                this.AdicionaItem(item);
            }

            // Same reuse scheme as the items, keyed by IdParcela. Duplicate installment ids in the
            // current list would make ToDictionary throw.
            Dictionary<int, OrdemDeCompraBO.Parcela> parcelasPorId = this.Parcelas.ToDictionary(p => p.Id);
            this.Parcelas.ForEach(p => this.PropertyChanged -= p.OrdemChanged);
            this.Parcelas.Clear();
            foreach (DataTransfer.DTO.OrdemDeCompraDTO.Parcela parcelaDTO in ordemDTO.Parcelas)
            {
                OrdemDeCompraBO.Parcela parcela = parcelasPorId.ContainsKey(parcelaDTO.IdParcela) ? parcelasPorId[parcelaDTO.IdParcela] : new OrdemDeCompraBO.Parcela();
                parcela.DataVencimento = parcelaDTO.DataVencimento;
                parcela.MesDeReferencia = parcelaDTO.MesDeReferencia;
                // Overwritten by AdicionaParcela with this order's Id right after.
                parcela.IdOrdem = parcelaDTO.IdOrdemDeCompra;
                parcela.Numero = parcelaDTO.NumeroParcela;
                parcela.Valor = parcelaDTO.Valor;
                this.AdicionaParcela(parcela);
            }
            // With no foreign-currency section in the DTO, any cached document is left as it is.
            if (ordemDTO.DocumentoEmMoedaEstrangeira == null)
                return;
            // Goes through the property first, so an existing saved document is loaded and updated
            // rather than replaced by a new one.
            this.documentoEmMoedaEstrangeira = this.DocumentoEmMoedaEstrangeira ?? new DocumentoEmMoedaEstrangeiraBO();
            this.documentoEmMoedaEstrangeira.Atualiza(ordemDTO.DocumentoEmMoedaEstrangeira);
        }
        /// <summary>
        /// Overwrites the order from an integration request. This version tolerates null addresses,
        /// items, installments and exchange data. Items and installments are always rebuilt as new
        /// objects. The foreign-currency document is recalculated from the latest stored rate.
        /// </summary>
        public void Atualiza(OrdemDeCompraIntegracaoRequestDTO ordemDTO)
        {
            // The request carries an inscription id, and only the resolved number is stored in
            // InscricaoEstadual. With no id, or no record found, the field becomes null.
            InscricaoEstadualBO inscricaoEstadual = ordemDTO.IdInscricaoEstadual.HasValue ? this.repositorio.InscricoesEstaduais.Consulta(ordemDTO.IdInscricaoEstadual.Value) : null;
            if (inscricaoEstadual != null)
                inscricaoEstadual.Repositorio = inscricaoEstadual.Repositorio ?? this.repositorio;
            this.BairroDeEntrega = ordemDTO.EnderecoDeEntrega?.Bairro;
            this.CepDeEntrega = ordemDTO.EnderecoDeEntrega?.Cep;
            this.CidadeDeEntrega = ordemDTO.EnderecoDeEntrega?.Cidade;
            this.ComplementoDeEntrega = ordemDTO.EnderecoDeEntrega?.Complemento;
            this.EnderecoDeEntrega = ordemDTO.EnderecoDeEntrega?.Logradouro;
            this.EstadoDeEntrega = ordemDTO.EnderecoDeEntrega?.Estado;
            this.NumeroDeEntrega = ordemDTO.EnderecoDeEntrega?.Numero;
            this.BairroDeFaturamento = ordemDTO.EnderecoDeFaturamento?.Bairro;
            this.CepDeFaturamento = ordemDTO.EnderecoDeFaturamento?.Cep;
            this.CidadeDeFaturamento = ordemDTO.EnderecoDeFaturamento?.Cidade;
            this.ComplementoDeFaturamento = ordemDTO.EnderecoDeFaturamento?.Complemento;
            this.EnderecoDeFaturamento = ordemDTO.EnderecoDeFaturamento?.Logradouro;
            this.EstadoDeFaturamento = ordemDTO.EnderecoDeFaturamento?.Estado;
            this.NumeroDeFaturamento = ordemDTO.EnderecoDeFaturamento?.Numero;
            this.BairroDeCobranca = ordemDTO.EnderecoDeCobranca?.Bairro;
            // The null-conditional inside IsNullOrEmpty guards the second, unguarded access, which
            // only runs when a non-empty ZIP code exists. Hyphens are stripped as in the other
            // overload.
            this.CepDeCobranca = string.IsNullOrEmpty(ordemDTO.EnderecoDeCobranca?.Cep) ? string.Empty : ordemDTO.EnderecoDeCobranca.Cep.Replace("-", "");
            this.CidadeDeCobranca = ordemDTO.EnderecoDeCobranca?.Cidade;
            this.ComplementoDeCobranca = ordemDTO.EnderecoDeCobranca?.Complemento;
            this.EnderecoDeCobranca = ordemDTO.EnderecoDeCobranca?.Logradouro;
            this.EstadoDeCobranca = ordemDTO.EnderecoDeCobranca?.Estado;
            this.NumeroDeCobranca = ordemDTO.EnderecoDeCobranca?.Numero;
            this.CondicaoDePagamento = ordemDTO.CondicaoDePagamento;
            this.DadosBancarios = ordemDTO.DadosBancarios;
            // The date arrives in a form converted by ToDateTime. A null conversion result makes
            // .Value throw, so the request must carry a convertible date.
            this.DataDeElaboracao = ordemDTO.Data.ToDateTime().Value;
            this.Desconto = ordemDTO.ValorDoDesconto;
            this.FormaDePagamento = ordemDTO.FormaDePagamento;
            this.IdAnoAgricola = ordemDTO.IdAnoAgricola;
            this.IdCultura = ordemDTO.IdCultura;
            this.IdEmpresa = ordemDTO.IdEmpresa;
            this.IdFornecedor = ordemDTO.IdFornecedor;
            this.IdMapa = ordemDTO.IdMapa;
            // With no exchange section, the currency defaults to 1, the same id for which
            // DocumentoEmMoedaEstrangeira returns null.
            this.IdMoeda = ordemDTO.Cambio?.IdMoeda ?? 1;
            // The business unit is filled from the request's IdCentroDeInvestimento.
            this.IdUnidadeDeNegocio = ordemDTO.IdCentroDeInvestimento;
            this.InscricaoEstadual = inscricaoEstadual?.Numero;
            this.NumeroDoPedido = ordemDTO.NumeroDoPedido;
            this.Observacoes = ordemDTO.Observacoes;
            this.PrazoDeEntrega = ordemDTO.PrazoDeEntrega;
            this.QuantidadeDeItens = ordemDTO.Itens?.Count() ?? 0;
            // Calls the local function declared below. C# lets a local function be called before
            // its position in the block.
            this.Situacao = obtemSituacao();
            this.TipoDeOrdem = ordemDTO.TipoDeOrdem;
            this.Titulo = ordemDTO.Titulo;
            this.Total = ordemDTO.ValorLiquido;
            this.ValorBruto = ordemDTO.Itens?.Sum(i => i.ValorBruto) ?? Decimal.Zero;


            // Saved orders (IdOrdem > 0) keep their situation. New ones start Aprovada when the
            // request is flagged pre-approved, and AguardandoAprovacao otherwise.
            int obtemSituacao()
            {
                if (ordemDTO.IdOrdem > 0)
                    return this.Situacao;
                return (int)(ordemDTO.IsPreAprovada ? SituacaoDeOrdemDeCompra.Aprovada : SituacaoDeOrdemDeCompra.AguardandoAprovacao);
            }
            this.VariacaoPercentualPermitida = ordemDTO.VariacaoPercentualPermitida;
            // Unlike the screen overload, existing item objects are not reused. Each one is
            // unsubscribed and then replaced.
            this.Itens.ForEach(i => this.PropertyChanged -= i.OrdemChanged);
            this.Itens.Clear();
            if (ordemDTO.Itens != null)
            {
                foreach (OrdemDeCompraIntegracaoRequestDTO.ItemDTO itemDTO in ordemDTO.Itens)
                {
                    // Destino is taken from the request only when TipoDeOrdem is exactly "Compra"
                    // and is "Consumo" for anything else. ValorUnitarioMedio is ValorLiquido
                    // divided by Quantidade, rounded to 4 places, so 100 over 3 gives 33.3333. A
                    // zero quantity keeps the whole ValorLiquido.
                    OrdemDeCompraBO.ItemBO item = new OrdemDeCompraBO.ItemBO()
                    {
                        Aplicacao = itemDTO.Aplicacao,
                        Id = itemDTO.Id,

                        IdCultura = itemDTO.IdCultura,
                        Desconto = itemDTO.ValorDoDesconto,
                        Destino = ordemDTO.TipoDeOrdem == "Compra" ? itemDTO.Destino : "Consumo",
                        Especificacao = itemDTO.EspecificacoesAdicionais,
                        IdItemDeEstoque = itemDTO.IdItemDeEstoque,
                        IdItemDeImobilizado = itemDTO.IdItemDeImobilizado,
                        IdOperacaoAgricola = itemDTO.IdOperacaoAgricola,
                        IdOrdem = ordemDTO.IdOrdem,
                        IdUnidadeDeMedida = itemDTO.IdUnidadeDeMedida,
                        NomeDoItem = itemDTO.NomeDoProduto,
                        PrecoUnitario = itemDTO.PrecoUnitario.GetValueOrDefault(),
                        Prioridade = itemDTO.Prioridade,
                        Quantidade = itemDTO.Quantidade,
                        Referencia = itemDTO.Referencia,
                        ReferenciaAlternativa = itemDTO.ReferenciaAlternativa,
                        ValorBruto = itemDTO.ValorBruto,
                        ValorDaCompra = itemDTO.ValorLiquido,
                        ValorRateioDesconto = itemDTO.ValorRateioDesconto,
                        ValorUnitarioMedio = itemDTO.Quantidade == Decimal.Zero ? itemDTO.ValorLiquido : Decimal.Round(itemDTO.ValorLiquido / itemDTO.Quantidade, 4)
                    };
                    // Added before its origins are attached. Because Id was set in the
                    // initializer, AdicionaOrigem stamps each origin with itemDTO.Id.
                    this.AdicionaItem(item);
                    item.RemoveOrigens(item.Origens);
                    if (itemDTO.Origens != null)
                    {
                        foreach (OrdemDeCompraIntegracaoRequestDTO.OrigemDTO origemDTO in itemDTO.Origens)
                        {
                            OrdemDeCompraBO.OrigemDeItem origem = new OrdemDeCompraBO.OrigemDeItem()
                            {
                                Id = origemDTO.IdOrigem,
                                IdItemDeOrdem = itemDTO.Id,
                                IdItemDeRequisicao = origemDTO.IdItemDeRequisicao,
                                Quantidade = origemDTO.Quantidade
                            };
                            item.AdicionaOrigem(origem);
                        }
                    }
                }
            }
            // Installments are also rebuilt from scratch. A null list leaves the order with no
            // installments.
            this.Parcelas.ForEach(p => this.PropertyChanged -= p.OrdemChanged);
            this.Parcelas.Clear();
            if (ordemDTO.Parcelas != null)
            {
                foreach (OrdemDeCompraIntegracaoRequestDTO.ParcelaDTO parcelaDTO in ordemDTO.Parcelas)
                {
                    OrdemDeCompraBO.Parcela parcela = new OrdemDeCompraBO.Parcela();
                    parcela.DataVencimento = parcelaDTO.DataVencimento.ToDateTime().Value;
                    // Builds the reference month from the year in Left(4) and the month in
                    // Right(2) of the text, with the day fixed at 1. A null text clears the month.
                    if (parcelaDTO.MesDeReferencia != null)
                        parcela.MesDeReferencia = new DateTime(parcelaDTO.MesDeReferencia.Left(4).ToInt(), parcelaDTO.MesDeReferencia.Right(2).ToInt(), 1);
                    else
                        parcela.MesDeReferencia = null;
                    parcela.IdOrdem = ordemDTO.IdOrdem;
                    parcela.Numero = parcelaDTO.NumeroParcela;
                    parcela.Valor = parcelaDTO.Valor;
                    this.AdicionaParcela(parcela);
                }
            }
            // Without exchange data, the cached document is dropped and all three local-currency
            // values collapse to the request's ValorLiquido, with zero exchange variation.
            if (ordemDTO.Cambio == null)
            {
                this.documentoEmMoedaEstrangeira = null;
                this.ValorAtualEmMoedaCorrente = ordemDTO.ValorLiquido;
                this.ValorDaVariacaoCambial = Decimal.Zero;
                this.ValorLiquidoEmMoedaCorrente = ordemDTO.ValorLiquido;
            }
            else
            {
                // The final rate is the latest stored value for the currency. If none exists, the
                // currency is loaded only to put its name in the error.
                ValorDeMoedaBO ultimoValorDaMoeda = this.repositorio.ValoresDeMoedas.ConsultaUltimoValor(ordemDTO.Cambio.IdMoeda);
                if (ultimoValorDaMoeda == null)
                {
                    MoedaBO moeda = this.repositorio.Moedas.ConsultaMoeda(ordemDTO.Cambio.IdMoeda);
                    throw new Exception("Não foi encontrada uma taxa de câmbio recente para " + moeda.Nome + "!");
                }
                // A new document is built every time, with the request's rate as the initial rate
                // and the latest ValorVenda as the final one. IdDocumento takes this.Id, which is
                // 0 for an order not yet saved.
                DocumentoEmMoedaEstrangeiraBO documento = new DocumentoEmMoedaEstrangeiraBO();
                documento.IdMoeda = ordemDTO.Cambio.IdMoeda;
                documento.TipoDeDocumento = "Ordem de Compra";
                documento.IdDocumento = this.Id;
                documento.DataDoCambioInicial = ordemDTO.Cambio.DataDeReferencia.ToDateTime().Value;
                documento.TaxaDeCambioInicial = ordemDTO.Cambio.TaxaDeCambio;
                documento.DataDoCambioFinal = ultimoValorDaMoeda.Data;
                documento.TaxaDeCambioFinal = ultimoValorDaMoeda.ValorVenda;
                documento.ValorPrincipal = ordemDTO.ValorLiquido;
                // A missing exchange situation defaults to SituacaoDeCambioVO.NaoSeAplica.
                documento.IdSituacaoDoCambio = ordemDTO.SituacaoDoCambioAtual ?? SituacaoDeCambioVO.NaoSeAplica.Id;
                this.documentoEmMoedaEstrangeira = documento;
                // Calcula must run before the three values below are read from the document. Both
                // the current and the net local values take ValorTotalAoCambioFinal.
                this.documentoEmMoedaEstrangeira.Calcula();
                this.ValorAtualEmMoedaCorrente = this.documentoEmMoedaEstrangeira.ValorTotalAoCambioFinal;
                this.ValorDaVariacaoCambial = this.documentoEmMoedaEstrangeira.ValorDaVariacaoCambialTotal;
                this.ValorLiquidoEmMoedaCorrente = this.documentoEmMoedaEstrangeira.ValorTotalAoCambioFinal;
            }
        }
        /// <summary>
        /// Applies percentage discounts to the items whose IdItemDeEstoque equals one of two
        /// configured stock-item ids, one rate per id, and then recomputes the order totals. For
        /// example, ValorBruto 250 at 10% gives Desconto 25.00 and ValorDaCompra 225, and with
        /// Quantidade 4 the unit average is 56.25.
        /// </summary>
        public void AtualizaPercentagensDeDescontoDORNEVO(
          Decimal percentagemDeDescontoPecas,
          Decimal percentagemDeDescontoServicos)
        {
            int idItemDePecas = this.repositorio.ParametrosDeSistema.ValorDeParametroAsInt("DORNEVO_ID_ITEM_DE_ESTOQUE_PECAS");
            int idItemDeServicos = this.repositorio.ParametrosDeSistema.ValorDeParametroAsInt("DORNEVO_ID_ITEM_DE_ESTOQUE_SERVICOS");
            foreach (OrdemDeCompraBO.ItemBO item in this.Itens)
            {
                // Items with a null or different stock id keep their existing discount and values,
                // but they still count in the totals below.
                if (item.IdItemDeEstoque != idItemDePecas && item.IdItemDeEstoque != idItemDeServicos)
                    continue;
                // Rounded to 2 places here, while the integration Atualiza rounds unit averages to
                // 4.
                item.Desconto = item.IdItemDeEstoque == idItemDePecas ? Decimal.Round(item.ValorBruto * percentagemDeDescontoPecas / 100M, 2) : Decimal.Round(item.ValorBruto * percentagemDeDescontoServicos / 100M, 2);
                item.ValorDaCompra = item.ValorBruto - item.Desconto;
                item.ValorUnitarioMedio = item.Quantidade == Decimal.Zero ? Decimal.Zero : Decimal.Round(item.ValorDaCompra / item.Quantidade, 2);
            }
            // ValorBruto and Total are summed over every item. Both local-currency values are set
            // to the new Total, with no exchange recalculation.
            this.ValorBruto = this.Itens.Sum(i => i.ValorBruto);
            this.Total = this.Itens.Sum(i => i.ValorDaCompra);
            this.ValorAtualEmMoedaCorrente = this.Total;
            this.ValorLiquidoEmMoedaCorrente = this.Total;
            // Any gap between Total and the installment sum goes entirely to the first installment
            // in list order. For example, Total 900 with installments 500 and 500 gives a
            // difference of -100, so the first becomes 400. With no installments there is nothing
            // to adjust.
            Decimal valorDasParcelas = this.Parcelas.Sum(p => p.Valor);
            Decimal diferenca = this.Total - valorDasParcelas;
            if (!this.Parcelas.Any())
                return;
            this.Parcelas.First().Valor += diferenca;
        }
        /// <summary>
        /// Builds, but does not send, one approval-request e-mail per target user. Before building
        /// anything it throws, in this order, on overdue installments (when the parameter is on), a
        /// missing template for the company, a missing URL_BASE, or a mismatch between found users
        /// and requested ids.
        /// </summary>
        public List<ParametrosParaEMail> GeraSolicitacoesDeAprovacao(IEnumerable<int> idsUsuarios)
        {
            if (this.repositorio.ParametrosDeSistema.ValorDeParametroAsBool("VERIFICAR_PARCELAS_VENCIDAS_ORDEM_DE_COMPRA"))
            {
                // Overdue means due strictly before today, so an installment due today passes. The
                // DateTime comparison uses ticks only, so the Utc kind set by Parcela does not
                // affect it.
                List<OrdemDeCompraBO.Parcela> parcelasVencidas = this.Parcelas.Where(p => p.DataVencimento < DateTime.Today).ToList();
                if (parcelasVencidas.Any())
                    throw new Exception(string.Format("A ordem possui {0} parcela(s) vencida(s)!", parcelasVencidas.Count));
            }
            ModeloDeEmailBO modelo = this.repositorio.ModelosDeEmails.Consulta("Solicitacao de aprovacao de ordem de compra", this.IdEmpresa);
            if (modelo == null)
                throw new Exception("Modelo de e-mail de solicitação não encontrado!");
            modelo.Repositorio = this.repositorio;
            string urlBase = this.repositorio.ParametrosDeSistema.ValorDeParametro("URL_BASE");
            if (string.IsNullOrEmpty(urlBase))
                throw new Exception("Url base não parametrizada!");
            List<UsuarioBO> usuarios = this.repositorio.Usuarios.ListaUsuarios(idsUsuarios);
            // The count of the requested ids includes repeats. A repeated id therefore counts
            // twice on the right side of this check.
            if (usuarios.Count != idsUsuarios.Count())
                throw new Exception("Usuário(s) de destino não encontrado(s)!");
            List<ParametrosParaEMail> parametrosParaEmails = new List<ParametrosParaEMail>();
            foreach (UsuarioBO usuario in usuarios)
            {
                // Server, credentials and reply addresses are taken from the template's account.
                // The subject placeholders are replaced with the order Id and the order number. A
                // null NumeroDoPedido makes Replace remove that placeholder.
                ParametrosParaEMail parametrosParaEmail = new ParametrosParaEMail()
                {
                    Host = modelo.Conta.ServidorSMTP,
                    Porta = modelo.Conta.Porta,
                    NomeDoUsuario = modelo.Conta.Usuario,
                    Senha = modelo.Conta.Senha,
                    Token = modelo.Conta.Token,
                    IsSslHabilitado = modelo.Conta.IsSslHabilitado,
                    Remetente = modelo.Conta.Usuario,
                    Destinatarios = new List<string>() { usuario.Email },
                    EmailsParaResposta = modelo.Conta.EmailParaResposta,
                    Assunto = modelo.Assunto.Replace("[Número da OC]", this.Id.ToString()).Replace("[Número do Pedido]", this.NumeroDoPedido),
                    Texto = "<body style='font-family: Calibri,Tahoma, Arial; font-size: 11pt'>" + modelo.Texto
                };
                // Newlines in the template become <br/> before placeholders are filled, so
                // newlines inside substituted values are left as they are.
                parametrosParaEmail.Texto = parametrosParaEmail.Texto.Replace("\n", "<br/>");
                parametrosParaEmail.Texto = parametrosParaEmail.Texto.Replace("[Número da OC]", this.Id.ToString());
                parametrosParaEmail.Texto = parametrosParaEmail.Texto.Replace("[Número do Pedido]", this.NumeroDoPedido);
                // Each user gets a personal link built from URL_BASE, the database name, the
                // order's Uid and that user's Id.
                parametrosParaEmail.Texto = parametrosParaEmail.Texto.Replace("[Link]", string.Format("<a href={0}/Documentos/OrdensDeCompras/FormularioDeAprovacao/{1}/{2}/{3}>Ver detalhes da ordem</a>", urlBase, repositorio.DatabaseName, this.Uid, usuario.Id));
                parametrosParaEmail.Texto += "</body>";
                parametrosParaEmails.Add(parametrosParaEmail);
            }
            return parametrosParaEmails;
        }
        /// <summary>
        /// Checks whether the user may approve and possibly marks the order Aprovada. It returns an
        /// unsaved OrdemDeCompraAprovada event for the caller to persist. With double approval and
        /// no earlier approval, the situation stays unchanged but the event is still returned, so
        /// the first approval is recorded.
        /// </summary>
        public EventoBO Aprova(UsuarioBO usuario)
        {
            if (this.IsCancelada)
                throw new Exception(string.Format("A ordem {0:#} está cancelada!", this.Id));
            // Only a saved order is refused as already approved. An unsaved order whose Situacao
            // is already Aprovada can still pass.
            if (this.Id > 0 && this.IsAprovada)
                throw new Exception(string.Format("A ordem {0:#} já foi aprovada!", this.Id));
            if (this.repositorio.ParametrosDeSistema.ValorDeParametroAsBool("VERIFICAR_PARCELAS_VENCIDAS_ORDEM_DE_COMPRA"))
            {
                List<OrdemDeCompraBO.Parcela> parcelasVencidas = this.Parcelas.Where(p => p.DataVencimento < DateTime.Today).ToList();
                if (parcelasVencidas.Any())
                    throw new Exception(string.Format("A ordem {0:#} possui {1} parcela(s) vencida(s)!", this.Id, parcelasVencidas.Count));
            }
            // The limit check uses ValorLiquidoEmMoedaCorrente, not Total. A user limit of 10000
            // against 12000 throws, and an exact match passes.
            if (this.IsAprovacaoPorAlcada && usuario.ValorAlcadaCompras < this.ValorLiquidoEmMoedaCorrente)
                throw new Exception("Alçada insuficiente!");
            // Compares the user's Nome with the NomeDoUsuario of the first recorded approval, so a
            // second approval by the same name is refused.
            if (this.IsRequerDuplaAlcada && this.IsJaPossuiPrimeiraAprovacao && this.Aprovacoes.First().NomeDoUsuario == usuario.Nome)
                throw new Exception("Não é permitida dupla aprovação pelo mesmo usuário!");
            // Approves when there is no limit mode, when the mode is single, or when a first
            // approval already exists. Only the first approval under level 2 leaves the situation
            // unchanged.
            if (!this.IsAprovacaoPorAlcada || !this.IsRequerDuplaAlcada || this.IsJaPossuiPrimeiraAprovacao)
                this.Situacao = (int)SituacaoDeOrdemDeCompra.Aprovada;
            OrdemDeCompraAprovada compraAprovada = new OrdemDeCompraAprovada()
            {
                IdOrdem = this.Id,
                IdAprovador = usuario.Id,
                NomeDoAprovador = usuario.Nome
            };
            // The event's Dados holds the approval as JSON. The creation time is local time.
            return new EventoBO()
            {
                Classe = "OrdemDeCompraAprovada",
                Dados = JsonConvert.SerializeObject(compraAprovada),
                DataEHoraDaCriacao = DateTime.Now,
                IdOrigem = this.Id,
                IdUsuario = usuario.Id,
                Origem = "OrdemDeCompraBO",
                Repositorio = this.Repositorio
            };
        }
        /// <summary>
        /// E-mails the requester of the most recent approval request (highest transaction Id) that
        /// the order was approved. Each missing piece (request, user, e-mail address, template)
        /// returns silently, and any exception is swallowed, so the caller never learns the
        /// outcome.
        /// </summary>
        public void ReportaAprovacao(string nomeDoAprovador)
        {
            try
            {
                TransacaoRealizadaBO solicitacao = this.repositorio.TransacoesRealizadas.ListaTransacoes("ORDENS DE COMPRAS", this.Id).Where(t => t.Transacao == "SOLICITAÇÃO DE APROVAÇÃO").OrderByDescending(t => t.Id).FirstOrDefault();
                if (solicitacao == null)
                    return;
                // Finds the requester by the user name stored on the transaction, not by an id.
                UsuarioBO solicitante = this.repositorio.Usuarios.Consulta(solicitacao.NomeDoUsuario);
                if (solicitante == null || string.IsNullOrWhiteSpace(solicitante.Email))
                    return;
                ModeloDeEmailBO modelo = this.repositorio.ModelosDeEmails.Consulta("Solicitacao de aprovacao de ordem de compra", this.IdEmpresa);
                if (modelo == null)
                    return;
                modelo.Repositorio = this.repositorio;
                ParametrosParaEMail parametrosParaEmail = new ParametrosParaEMail()
                {
                    Host = modelo.Conta.ServidorSMTP,
                    Porta = modelo.Conta.Porta,
                    NomeDoUsuario = modelo.Conta.Usuario,
                    Senha = modelo.Conta.Senha,
                    Token = modelo.Conta.Token,
                    IsSslHabilitado = modelo.Conta.IsSslHabilitado,
                    Remetente = modelo.Conta.Usuario,
                    Destinatarios = new List<string>() { solicitante.Email },
                    EmailsParaResposta = modelo.Conta.EmailParaResposta,
                    Assunto = string.Format("Ordem de compra {0} aprovada", this.Id),
                    Texto = "<body style='font-family: Calibri,Tahoma, Arial; font-size: 11pt'><br/><br/>"
                };
                parametrosParaEmail.Texto += string.Format("Ordem: {0}<br/>", this.Id);
                parametrosParaEmail.Texto = parametrosParaEmail.Texto + "Pedido: " + this.NumeroDoPedido + "<br/>";
                // Reading Fornecedor may hit the repository and throw. That exception is swallowed
                // by the catch below along with the rest.
                parametrosParaEmail.Texto = parametrosParaEmail.Texto + "Fornecedor: " + this.Fornecedor.Nome + "<br/>";
                parametrosParaEmail.Texto = parametrosParaEmail.Texto + "Aprovador: " + nomeDoAprovador + "<br/>";
                parametrosParaEmail.Texto += "</body>";
                new EmailSender().Send(parametrosParaEmail, null);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Cancels the order. Cancelling twice throws. An approved order can only be cancelled when
        /// the session user's profile has the permission checked below. All item origins are
        /// detached before the status changes.
        /// </summary>
        public void Cancela()
        {
            if (this.IsCancelada)
                throw new Exception("Ordem já cancelada!");
            if (this.IsAprovada)
            {
                UsuarioBO usuarioDaSessao = this.repositorio.Usuarios.ConsultaUsuarioDaSessao();
                // A null permission result means the profile lacks this permission.
                if (this.repositorio.PermissoesPorFuncionalidade.ConsultaPermissao(usuarioDaSessao.IdPerfil, 145) == null)
                    throw new Exception("Sem permissão para cancelar ordens já aprovadas!");
            }
            // Afterwards no item lists any requisition item as its origin. The cached Requisicoes
            // list, if already read, is not refreshed.
            foreach (OrdemDeCompraBO.ItemBO item in this.Itens)
                item.RemoveOrigens(item.Origens);
            this.Situacao = (int)SituacaoDeOrdemDeCompra.Cancelada;
        }
        /// <summary>
        /// Throws at the first failed rule: no commitment id, a preparation date outside the
        /// validity range (both ends inclusive), or a zero or negative balance for parts or for
        /// services. Both balances must be positive whatever the items are.
        /// </summary>
        public void ValidaEmpenho()
        {
            if (!this.IdEmpenho.HasValue)
                throw new Exception("Número da nota de empenho não informado!");
            EmpenhoBO empenho = this.Empenho;
            if (this.DataDeElaboracao < empenho.DataInicioVigencia || this.DataDeElaboracao > empenho.DataTerminoVigencia)
                throw new Exception("Ordem fora do período de vigência do empenho!");
            if (empenho.SaldoPecas <= 0M)
                throw new Exception("Saldo do empenho insuficiente para compras de peças!");
            if (empenho.SaldoServicos <= 0M)
                throw new Exception("Saldo do empenho insuficiente para compras de serviços!");
        }
        /// <summary>
        /// Matches on the item Id, so an unsaved item with Id 0 makes a query for 0 true.
        /// </summary>
        public bool ContemItem(int idItemDeOrdem)
        {
            return this.Itens.Select(i => i.Id).Contains(idItemDeOrdem);
        }

        /// <summary>
        /// One order line. It keeps its order id and repository in step with the parent through
        /// OrdemChanged and passes its own changes on to its origins.
        /// </summary>
        public class ItemBO : BasicBO
        {
            private int idUnidadeDeMedida;
            private UnidadeDeMedidaBO unidadeDeMedida;
            private decimal quantidade;
            private int idOrdem;
            private int? idItemDeEstoque;
            private string nomeDoItem;
            private string especificacao;
            private string referencia;
            private string observacoes;
            private decimal precoUnitario;
            private decimal valorDaCompra;
            private string prioridade;
            private string aplicacao;
            private int? idItemDeImobilizado;
            private string referenciaAlternativa;
            private decimal desconto;
            private decimal valorBruto;
            private decimal valorRateioDesconto;
            private decimal valorUnitarioMedio;
            private string destino;
            private decimal valorNaoReembolsavel;
            private int? idOperacaoAgricola;
            private int? idCultura;

            public decimal Quantidade
            {
                get => quantidade;
                set
                {
                    if (decimal.Equals(quantidade, value))
                        return;
                    quantidade = value;
                    this.OnPropertyChanged(NomesDePropriedades.Quantidade);
                }
            }
            /// <summary>
            /// Get-only list. Use AdicionaOrigem or RemoveOrigem so the origin's subscription to
            /// this item is added or removed with it.
            /// </summary>
            public List<OrdemDeCompraBO.OrigemDeItem> Origens { get; } = new List<OrdemDeCompraBO.OrigemDeItem>();

            public int IdOrdem
            {
                get => idOrdem;
                set
                {
                    if (idOrdem == value)
                        return;
                    idOrdem = value;
                    this.OnPropertyChanged(NomesDePropriedades.IdOrdem);
                }
            }
            public int? IdItemDeEstoque
            {
                get => idItemDeEstoque;
                set
                {
                    if (int.Equals(idItemDeEstoque, value))
                        return;
                    idItemDeEstoque = value;
                    this.OnPropertyChanged(NomesDePropriedades.IdItemDeEstoque);
                }
            }
            public string NomeDoItem
            {
                get => nomeDoItem;
                set
                {
                    if (string.Equals(nomeDoItem, value, StringComparison.Ordinal))
                        return;
                    nomeDoItem = value;
                    this.OnPropertyChanged(NomesDePropriedades.NomeDoItem);
                }
            }
            public string Especificacao
            {
                get => especificacao;
                set
                {
                    if (string.Equals(especificacao, value, StringComparison.Ordinal))
                        return;
                    especificacao = value;
                    this.OnPropertyChanged(NomesDePropriedades.Especificacao);
                }
            }
            public string Referencia
            {
                get => referencia;
                set
                {
                    if (string.Equals(referencia, value, StringComparison.Ordinal))
                        return;
                    referencia = value;
                    this.OnPropertyChanged(NomesDePropriedades.Referencia);
                }
            }
            public string Observacoes
            {
                get => observacoes;
                set
                {
                    if (string.Equals(observacoes, value, StringComparison.Ordinal))
                        return;
                    observacoes = value;
                    this.OnPropertyChanged(NomesDePropriedades.Observacoes);
                }
            }
            public decimal PrecoUnitario
            {
                get => precoUnitario;
                set
                {
                    if (decimal.Equals(precoUnitario, value))
                        return;
                    precoUnitario = value;
                    this.OnPropertyChanged(NomesDePropriedades.PrecoUnitario);
                }
            }
            public decimal ValorDaCompra
            {
                get => valorDaCompra;
                set
                {
                    if (decimal.Equals(valorDaCompra, value))
                        return;
                    valorDaCompra = value;
                    this.OnPropertyChanged(NomesDePropriedades.ValorDaCompra);
                }
            }
            /// <summary>
            /// Also raises UnidadeDeMedida and clears its cache, so the next read loads the new
            /// unit.
            /// </summary>
            public int IdUnidadeDeMedida
            {
                get => idUnidadeDeMedida;
                set
                {
                    if (idUnidadeDeMedida == value)
                        return;
                    idUnidadeDeMedida = value;
                    this.OnPropertyChanged(NomesDePropriedades.UnidadeDeMedida);
                    this.OnPropertyChanged(NomesDePropriedades.IdUnidadeDeMedida);
                    this.unidadeDeMedida = null;
                }
            }
            public string Prioridade
            {
                get => prioridade;
                set
                {
                    if (string.Equals(prioridade, value, StringComparison.Ordinal))
                        return;
                    prioridade = value;
                    this.OnPropertyChanged(NomesDePropriedades.Prioridade);
                }
            }
            public string Aplicacao
            {
                get => aplicacao;
                set
                {
                    if (string.Equals(aplicacao, value, StringComparison.Ordinal))
                        return;
                    aplicacao = value;
                    this.OnPropertyChanged(NomesDePropriedades.Aplicacao);
                }
            }
            public int? IdItemDeImobilizado
            {
                get => idItemDeImobilizado;
                set
                {
                    if (int.Equals(idItemDeImobilizado, value))
                        return;
                    idItemDeImobilizado = value;
                    this.OnPropertyChanged(NomesDePropriedades.IdItemDeImobilizado);
                }
            }
            public string ReferenciaAlternativa
            {
                get => referenciaAlternativa;
                set
                {
                    if (string.Equals(referenciaAlternativa, value, StringComparison.Ordinal))
                        return;
                    referenciaAlternativa = value;
                    this.OnPropertyChanged(NomesDePropriedades.ReferenciaAlternativa);
                }
            }
            public decimal Desconto
            {
                get => desconto;
                set
                {
                    if (decimal.Equals(desconto, value))
                        return;
                    desconto = value;
                    this.OnPropertyChanged(NomesDePropriedades.Desconto);
                }
            }
            public decimal ValorBruto
            {
                get => valorBruto;
                set
                {
                    if (decimal.Equals(valorBruto, value))
                        return;
                    valorBruto = value;
                    this.OnPropertyChanged(NomesDePropriedades.ValorBruto);
                }
            }
            public decimal ValorRateioDesconto
            {
                get => valorRateioDesconto;
                set
                {
                    if (decimal.Equals(valorRateioDesconto, value))
                        return;
                    valorRateioDesconto = value;
                    this.OnPropertyChanged(NomesDePropriedades.ValorRateioDesconto);
                }
            }
            public decimal ValorUnitarioMedio
            {
                get => valorUnitarioMedio;
                set
                {
                    if (decimal.Equals(valorUnitarioMedio, value))
                        return;
                    valorUnitarioMedio = value;
                    this.OnPropertyChanged(NomesDePropriedades.ValorUnitarioMedio);
                }
            }
            public string Destino
            {
                get => destino;
                set
                {
                    if (string.Equals(destino, value, StringComparison.Ordinal))
                        return;
                    destino = value;
                    this.OnPropertyChanged(NomesDePropriedades.Destino);
                }
            }
            public decimal ValorNaoReembolsavel
            {
                get => valorNaoReembolsavel;
                set
                {
                    if (decimal.Equals(valorNaoReembolsavel, value))
                        return;
                    valorNaoReembolsavel = value;
                    this.OnPropertyChanged(NomesDePropriedades.ValorNaoReembolsavel);
                }
            }
            public int? IdOperacaoAgricola
            {
                get => idOperacaoAgricola;
                set
                {
                    if (int.Equals(idOperacaoAgricola, value))
                        return;
                    idOperacaoAgricola = value;
                    this.OnPropertyChanged(NomesDePropriedades.IdOperacaoAgricola);
                }
            }
            public int? IdCultura
            {
                get => idCultura;
                set
                {
                    if (int.Equals(idCultura, value))
                        return;
                    idCultura = value;
                    this.OnPropertyChanged(NomesDePropriedades.IdCultura);
                }
            }
            /// <summary>
            /// Loads the unit once and throws when it does not exist. An existing repository on the
            /// unit is kept.
            /// </summary>
            public Domain.Estoques.UnidadeDeMedidaBO UnidadeDeMedida
            {
                get
                {
                    if (this.unidadeDeMedida != null)
                        return this.unidadeDeMedida;
                    this.unidadeDeMedida = this.repositorio.UnidadesDeMedida.ConsultaUnidade(this.idUnidadeDeMedida);
                    if (this.unidadeDeMedida == null)
                        throw new Exception("Unidade de medida não encontrada!");
                    this.unidadeDeMedida.Repositorio = this.unidadeDeMedida.Repositorio ?? this.repositorio;
                    return this.unidadeDeMedida;
                }
            }
            /// <summary>
            /// Stamps the origin with this item's current Id and repository and subscribes it to
            /// this item's changes, so a later Id assignment reaches it.
            /// </summary>
            public void AdicionaOrigem(OrdemDeCompraBO.OrigemDeItem origem)
            {
                this.Origens.Add(origem);
                origem.IdItemDeOrdem = this.Id;
                origem.Repositorio = this.repositorio;
                this.PropertyChanged += new PropertyChangedEventHandler(origem.ItemChanged);
            }
            public void AdicionaOrigens(IEnumerable<OrdemDeCompraBO.OrigemDeItem> origens)
            {
                foreach (OrdemDeCompraBO.OrigemDeItem origem in origens)
                    this.AdicionaOrigem(origem);
            }
            /// <summary>
            /// Handler for the parent order's PropertyChanged. It reacts only to the literal names
            /// "Id" and "Repositorio" and ignores the rest. The repository is written to the field,
            /// so no notification is raised from this code.
            /// </summary>
            public void OrdemChanged(object sender, PropertyChangedEventArgs e)
            {
                string propertyName = e.PropertyName;
                if (propertyName == "Id")
                {
                    this.IdOrdem = (sender as OrdemDeCompraBO).Id;
                }
                else
                {
                    if (propertyName != "Repositorio")
                        return;
                    this.repositorio = (sender as OrdemDeCompraBO).Repositorio;
                }
            }
            /// <summary>
            /// Detaching needs the same handler removed. Delegates compare equal by target and
            /// method, so a new delegate instance removes the one added in AdicionaOrigem.
            /// </summary>
            public void RemoveOrigem(OrdemDeCompraBO.OrigemDeItem origem)
            {
                this.Origens.Remove(origem);
                try
                {
                    this.PropertyChanged -= new PropertyChangedEventHandler(origem.ItemChanged);
                }
                catch
                {
                }
            }
            /// <summary>
            /// Iterates over a copy because callers pass this.Origens itself. Removing from the
            /// list while enumerating it would make List&lt;T&gt; throw InvalidOperationException.
            /// </summary>
            public void RemoveOrigens(IEnumerable<OrdemDeCompraBO.OrigemDeItem> origens)
            {
                foreach (OrdemDeCompraBO.OrigemDeItem origem in origens.ToList())
                    this.RemoveOrigem(origem);
            }

            /// <summary>
            /// Asks for the delivered totals of this item's Id alone and throws when any delivered
            /// quantity exceeds the ordered one. Equal quantities pass.
            /// </summary>
            public void ValidaQuantidadeEntregue()
            {
                if (this.repositorio.EntregasDeCompras.ListaTotaisEntreguesPorItemDeOrdem(new List<int>()
                                    {
                                        this.Id
                                    }).Any(e => e.QuantidadeEntregue > e.QuantidadePedida))
                    throw new Exception("Quantidade(s) acima da ordem de compra!");
            }
        }

        /// <summary>
        /// One payment installment of the order. It follows the parent's Id and repository through
        /// OrdemChanged.
        /// </summary>
        public class Parcela : BasicBO
        {
            private DateTime dataVencimento;
            private DateTime? mesDeReferencia;
            private int idOrdem;
            private int numero;
            private decimal valor;

            public int IdOrdem
            {
                get => idOrdem;
                set
                {
                    if (idOrdem == value)
                        return;
                    idOrdem = value;
                    this.OnPropertyChanged(NomesDePropriedades.IdOrdem);
                }
            }
            public int Numero
            {
                get => numero;
                set
                {
                    if (numero == value)
                        return;
                    numero = value;
                    this.OnPropertyChanged(NomesDePropriedades.Numero);
                }
            }
            /// <summary>
            /// SpecifyKind relabels the value as Utc without shifting the clock time. Because the
            /// equality check compares ticks, a value that differs only in Kind is treated as
            /// unchanged and keeps its old label.
            /// </summary>
            public DateTime DataVencimento
            {
                get => dataVencimento;
                set
                {
                    if (DateTime.Equals(dataVencimento, value))
                        return;
                    dataVencimento = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                    this.OnPropertyChanged(NomesDePropriedades.DataVencimento);
                }
            }
            /// <summary>
            /// Same Utc relabelling as DataVencimento, with null stored as null.
            /// </summary>
            public DateTime? MesDeReferencia
            {
                get => mesDeReferencia;
                set
                {
                    if (Nullable.Equals(mesDeReferencia, value))
                        return;
                    this.mesDeReferencia = value.HasValue ? DateTime.SpecifyKind(value.Value, DateTimeKind.Utc) : (DateTime?)null;
                    this.OnPropertyChanged(NomesDePropriedades.MesDeReferencia);
                }
            }
            public decimal Valor
            {
                get => valor;
                set
                {
                    if (decimal.Equals(valor, value))
                        return;
                    valor = value;
                    this.OnPropertyChanged(NomesDePropriedades.Valor);
                }
            }
            /// <summary>
            /// Same handling as ItemBO.OrdemChanged: copies the order's Id into IdOrdem and takes
            /// its repository, and ignores every other property.
            /// </summary>
            public void OrdemChanged(object sender, PropertyChangedEventArgs e)
            {
                string propertyName = e.PropertyName;
                if (propertyName == "Id")
                {
                    this.IdOrdem = (sender as OrdemDeCompraBO).Id;
                }
                else
                {
                    if (propertyName != "Repositorio")
                        return;
                    this.repositorio = (sender as OrdemDeCompraBO).Repositorio;
                }
            }
        }

        /// <summary>
        /// Links one order item to one requisition item, with the quantity drawn from it.
        /// Requisicoes on the order is built from these links.
        /// </summary>
        public class OrigemDeItem : BasicBO
        {
            private int idItemDeOrdem;
            private int idItemDeRequisicao;
            private decimal quantidade;

            public int IdItemDeOrdem
            {
                get => idItemDeOrdem;
                set
                {
                    if (idItemDeOrdem == value)
                        return;
                    idItemDeOrdem = value;
                    this.OnPropertyChanged(NomesDePropriedades.IdItemDeOrdem);
                }
            }
            public int IdItemDeRequisicao
            {
                get => idItemDeRequisicao;
                set
                {
                    if (idItemDeRequisicao == value)
                        return;
                    idItemDeRequisicao = value;
                    this.OnPropertyChanged(NomesDePropriedades.IdItemDeRequisicao);
                }
            }
            public decimal Quantidade
            {
                get => quantidade;
                set
                {
                    if (decimal.Equals(quantidade, value))
                        return;
                    quantidade = value;
                    this.OnPropertyChanged(NomesDePropriedades.Quantidade);
                }
            }
            /// <summary>
            /// Handler for the owning item's PropertyChanged. It follows the item's Id into
            /// IdItemDeOrdem and its repository into the field, and ignores other properties.
            /// </summary>
            public void ItemChanged(object sender, PropertyChangedEventArgs e)
            {
                string propertyName = e.PropertyName;
                if (propertyName == "Id")
                {
                    this.IdItemDeOrdem = (sender as OrdemDeCompraBO.ItemBO).Id;
                }
                else
                {
                    if (propertyName != "Repositorio")
                        return;
                    this.repositorio = (sender as OrdemDeCompraBO.ItemBO).Repositorio;
                }
            }
        }
    }
}
