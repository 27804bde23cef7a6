using Infra.Email;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Mail;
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
    public class OrdemDeCompraBO : BasicBO
    {
        private int idEmpresa;
        private int idFornecedor;
        private int? idEmpenho;
        private int idMoeda;
        private int? tipoDeAprovacaoRequerida;

        private Domain.ContabilidadeGerencial.EmpresaBO empresa;
        private Domain.Financeiro.ClienteFornecedorBO fornecedor;
        private EmpenhoBO empenho;
        private DocumentoEmMoedaEstrangeiraBO documentoEmMoedaEstrangeira;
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

        public List<OrdemDeCompraBO.ItemBO> Itens { get; } = new List<OrdemDeCompraBO.ItemBO>();
        public List<OrdemDeCompraBO.Parcela> Parcelas { get; } = new List<OrdemDeCompraBO.Parcela>();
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
                this.empresa = (Domain.ContabilidadeGerencial.EmpresaBO)null;
            }
        }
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
                this.fornecedor = (Domain.Financeiro.ClienteFornecedorBO)null;
            }
        }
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
                    this.IdMoedaOriginal = new int?(value);
            }
        }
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
                this.empenho = (EmpenhoBO)null;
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
        public EmpenhoBO Empenho
        {
            get
            {
                if (this.empenho != null)
                    return this.empenho;
                if (!this.IdEmpenho.HasValue)
                    return (EmpenhoBO)null;
                this.empenho = this.repositorio.Empenhos.ConsultaEmpenho(this.idEmpenho.Value);
                this.empenho.Repositorio = this.repositorio;
                return this.empenho;
            }
        }
        public DocumentoEmMoedaEstrangeiraBO DocumentoEmMoedaEstrangeira
        {
            get
            {
                if (this.documentoEmMoedaEstrangeira != null)
                    return this.documentoEmMoedaEstrangeira;
                if (this.IdMoeda == 1)
                    return (DocumentoEmMoedaEstrangeiraBO)null;
                if (this.Id == 0)
                    return (DocumentoEmMoedaEstrangeiraBO)null;
                this.documentoEmMoedaEstrangeira = this.repositorio.DocumentosEmMoedaEstrangeira.Consulta("Ordem de Compra", this.Id);
                if (this.documentoEmMoedaEstrangeira != null)
                    this.documentoEmMoedaEstrangeira.Repositorio = this.repositorio;
                return this.documentoEmMoedaEstrangeira;
            }
        }
        public List<RequisicaoDeCompraBO> Requisicoes
        {
            get
            {
                if (this.requisicoes != null)
                    return this.requisicoes;
                List<int> x = new List<int>();
                foreach (ItemBO iten in this.Itens)
                {
                    if (iten.Origens != null && iten.Origens.Any<OrigemDeItem>())
                        x.AddRange(iten.Origens.Select<OrigemDeItem, int>((Func<OrigemDeItem, int>)(o => o.IdItemDeRequisicao)));
                }

                if (!x.Any<int>())
                {
                    this.requisicoes = new List<RequisicaoDeCompraBO>();
                    return this.requisicoes;
                }
                this.requisicoes = this.repositorio.RequisicoesDeCompras.ListaRequisicoesContendo(x);
                this.repositorio.Associa(this.requisicoes);
                return this.requisicoes;
            }
        }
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
        public List<TransacaoRealizadaBO> Aprovacoes
        {
            get
            {
                return this.repositorio.TransacoesRealizadas.ListaTransacoes("ORDENS DE COMPRAS", this.Id).Where<TransacaoRealizadaBO>((Func<TransacaoRealizadaBO, bool>)(t => t.Transacao == "APROVAÇÃO")).ToList<TransacaoRealizadaBO>();
            }
        }
        public bool IsAguardandoAprovacao => this.Situacao == 0;
        public bool IsAprovada => this.Situacao == 1;
        public bool IsCancelada => this.Situacao == 4;
        public string DescricaoDaSituacao => DescriptionEnum.GetDescription((Enum)(SituacaoDeOrdemDeCompra)this.Situacao);
        public List<int> IdsItens
        {
            get
            {
                return this.Itens != null ? this.Itens.Where<ItemBO>((Func<ItemBO, bool>)(i => i.Id > 0)).Select<ItemBO, int>((Func<ItemBO, int>)(i => i.Id)).ToList<int>() : new List<int>();
            }
        }
        public int TipoDeAprovacaoRequerida
        {
            get
            {
                if (this.tipoDeAprovacaoRequerida.HasValue)
                    return this.tipoDeAprovacaoRequerida.Value;
                this.tipoDeAprovacaoRequerida = new int?(this.repositorio.ParametrosDeSistema.ValorDeParametroAsInt("ALCADA_APROVACAO_COMPRAS"));
                int? nullable1 = this.tipoDeAprovacaoRequerida;
                int num1 = 0;
                if (nullable1.GetValueOrDefault() < num1 & nullable1.HasValue)
                    this.tipoDeAprovacaoRequerida = new int?(0);
                nullable1 = this.tipoDeAprovacaoRequerida;
                int num2 = 2;
                if (nullable1.GetValueOrDefault() > num2 & nullable1.HasValue)
                    this.tipoDeAprovacaoRequerida = new int?(2);
                return this.tipoDeAprovacaoRequerida.Value;
            }
        }
        public bool IsAprovacaoPorAlcada => this.TipoDeAprovacaoRequerida > 0;
        public bool IsRequerDuplaAlcada => this.TipoDeAprovacaoRequerida == 2;
        public bool IsJaPossuiPrimeiraAprovacao => this.Aprovacoes.Any<TransacaoRealizadaBO>();

        public void AdicionaItem(OrdemDeCompraBO.ItemBO item)
        {
            this.Itens.Add(item);
            item.IdOrdem = this.Id;
            item.Repositorio = this.repositorio;
            this.PropertyChanged += new PropertyChangedEventHandler(item.OrdemChanged);
        }
        public void AdicionaParcela(OrdemDeCompraBO.Parcela parcela)
        {
            this.Parcelas.Add(parcela);
            parcela.IdOrdem = this.Id;
            parcela.Repositorio = this.repositorio;
            this.PropertyChanged += new PropertyChangedEventHandler(parcela.OrdemChanged);
        }
        public void AdicionaItens(IEnumerable<OrdemDeCompraBO.ItemBO> itens)
        {
            foreach (OrdemDeCompraBO.ItemBO iten in itens)
                this.AdicionaItem(iten);
        }
        public void AdicionaParcelas(IEnumerable<OrdemDeCompraBO.Parcela> parcelas)
        {
            foreach (OrdemDeCompraBO.Parcela parcela in parcelas)
                this.AdicionaParcela(parcela);
        }
        public void AdicionaOrigens(IEnumerable<OrdemDeCompraBO.OrigemDeItem> origens)
        {
            var lookup = origens.ToLookup<OrigemDeItem, int>((Func<OrigemDeItem, int>)(o => o.IdItemDeOrdem));
            foreach (OrdemDeCompraBO.ItemBO iten in this.Itens)
            {
                IEnumerable<OrdemDeCompraBO.OrigemDeItem> source = (IEnumerable<OrdemDeCompraBO.OrigemDeItem>)lookup[iten.Id];
                if (source.Any<OrdemDeCompraBO.OrigemDeItem>())
                    iten.AdicionaOrigens(source);
            }
        }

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
            this.IdMoeda = ordemDTO.IdMoeda;
            this.IdUnidadeDeNegocio = ordemDTO.IdUnidadeDeNegocio;
            this.InscricaoEstadual = ordemDTO.InscricaoEstadual;
            this.IsContratoDeServicosInterno = ordemDTO.IsContratoDeServicosInterno;
            this.NumeroDoPedido = ordemDTO.NumeroDoPedido;
            this.Observacoes = ordemDTO.Observacoes;
            this.PrazoDeEntrega = ordemDTO.PrazoDeEntrega;
            this.QuantidadeDeItens = ordemDTO.Itens.Count;
            this.RoteiroDeEntrega = ordemDTO.Roteiro;
            this.Situacao = ordemDTO.Aprovar ? 1 : (ordemDTO.IdOrdem == 0 ? 0 : this.Situacao);
            this.Tag1 = ordemDTO.Tag1;

            this.TipoDeOrdem = ordemDTO.TipoDeOrdem;
            this.Titulo = ordemDTO.Titulo;
            this.Total = ordemDTO.Total;
            this.ValorAtualEmMoedaCorrente = ordemDTO.ValorAtualEmMoedaCorrente;
            this.ValorDaVariacaoCambial = ordemDTO.ValorDaVariacaoCambial;
            this.ValorLiquidoEmMoedaCorrente = ordemDTO.ValorLiquidoEmMoedaCorrente;
            this.ValorBruto = ordemDTO.Itens.Sum<OrdemDeCompraDTO.Item>((Func<OrdemDeCompraDTO.Item, Decimal>)(i => i.ValorBruto));
            this.VariacaoPercentualPermitida = ordemDTO.VariacaoPercentualPermitida;

            Dictionary<int, OrdemDeCompraBO.ItemBO> dictionary1 = this.Itens.ToDictionary<OrdemDeCompraBO.ItemBO, int>((Func<OrdemDeCompraBO.ItemBO, int>)(i => i.Id));
            this.Itens.ForEach(i => this.PropertyChanged -= i.OrdemChanged);
            this.Itens.Clear();
            foreach (DataTransfer.DTO.OrdemDeCompraDTO.Item iten1 in ordemDTO.Itens)
            {
                OrdemDeCompraBO.ItemBO itemBo = dictionary1.ContainsKey(iten1.Id) ? dictionary1[iten1.Id] : new OrdemDeCompraBO.ItemBO();
                itemBo.Aplicacao = iten1.Aplicacao;
                itemBo.IdCultura = iten1.IdCultura;
                itemBo.Desconto = iten1.Desconto;
                itemBo.Destino = iten1.Destino;
                itemBo.Especificacao = iten1.Especificacao;
                itemBo.IdItemDeEstoque = iten1.IdItemDeEstoque;
                itemBo.IdItemDeImobilizado = iten1.IdItemDeImobilizado;
                itemBo.IdOperacaoAgricola = iten1.IdOperacaoAgricola;
                itemBo.IdOrdem = iten1.IdOrdem;
                itemBo.IdUnidadeDeMedida = iten1.IdUnidadeDeMedida;
                itemBo.NomeDoItem = iten1.NomeDoItem;
                itemBo.Observacoes = iten1.Observacoes;
                itemBo.PrecoUnitario = iten1.PrecoUnitario.GetValueOrDefault();
                itemBo.Prioridade = iten1.Prioridade;
                itemBo.Quantidade = iten1.Quantidade;
                itemBo.Referencia = iten1.Referencia;
                itemBo.ReferenciaAlternativa = iten1.ReferenciaAlternativa;
                itemBo.ValorBruto = iten1.ValorBruto;
                itemBo.ValorDaCompra = iten1.ValorDaCompra;
                itemBo.ValorNaoReembolsavel = iten1.ValorNaoReembolsavel;
                itemBo.ValorRateioDesconto = iten1.ValorRateioDesconto;
                itemBo.ValorUnitarioMedio = iten1.ValorUnitarioMedio;
                itemBo.RemoveOrigens((IEnumerable<OrdemDeCompraBO.OrigemDeItem>)itemBo.Origens);
                foreach (DataTransfer.DTO.OrdemDeCompraDTO.OrigemDeItem origin in iten1.Origens)
                {
                    OrdemDeCompraBO.OrigemDeItem origens = new OrdemDeCompraBO.OrigemDeItem()
                    {
                        Id = origin.Id,
                        IdItemDeOrdem = origin.IdItemDeOrdem,
                        IdItemDeRequisicao = origin.IdItemDeRequisicao,
                        Quantidade = origin.Quantidade
                    };
                    itemBo.AdicionaOrigem(origens);
                }
                this.AdicionaItem(itemBo);
            }

            Dictionary<int, OrdemDeCompraBO.Parcela> dictionary2 = this.Parcelas.ToDictionary<OrdemDeCompraBO.Parcela, int>((Func<OrdemDeCompraBO.Parcela, int>)(p => p.Id));
            this.Parcelas.ForEach(p => this.PropertyChanged -= p.OrdemChanged);
            this.Parcelas.Clear();
            foreach (DataTransfer.DTO.OrdemDeCompraDTO.Parcela parcela1 in ordemDTO.Parcelas)
            {
                OrdemDeCompraBO.Parcela parcela2 = dictionary2.ContainsKey(parcela1.IdParcela) ? dictionary2[parcela1.IdParcela] : new OrdemDeCompraBO.Parcela();
                parcela2.DataVencimento = parcela1.DataVencimento;
                parcela2.MesDeReferencia = parcela1.MesDeReferencia;
                parcela2.IdOrdem = parcela1.IdOrdemDeCompra;
                parcela2.Numero = parcela1.NumeroParcela;
                parcela2.Valor = parcela1.Valor;
                this.AdicionaParcela(parcela2);
            }
            if (ordemDTO.DocumentoEmMoedaEstrangeira == null)
                return;
            this.documentoEmMoedaEstrangeira = this.DocumentoEmMoedaEstrangeira ?? new DocumentoEmMoedaEstrangeiraBO();
            this.documentoEmMoedaEstrangeira.Atualiza(ordemDTO.DocumentoEmMoedaEstrangeira);
        }
        public void Atualiza(OrdemDeCompraIntegracaoRequestDTO ordemDTO)
        {
            InscricaoEstadualBO inscricaoEstadual = ordemDTO.IdInscricaoEstadual.HasValue ? this.repositorio.InscricoesEstaduais.Consulta(ordemDTO.IdInscricaoEstadual.Value) : (InscricaoEstadualBO)null;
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
            this.CepDeCobranca = string.IsNullOrEmpty(ordemDTO.EnderecoDeCobranca?.Cep) ? string.Empty : ordemDTO.EnderecoDeCobranca.Cep.Replace("-", "");
            this.CidadeDeCobranca = ordemDTO.EnderecoDeCobranca?.Cidade;
            this.ComplementoDeCobranca = ordemDTO.EnderecoDeCobranca?.Complemento;
            this.EnderecoDeCobranca = ordemDTO.EnderecoDeCobranca?.Logradouro;
            this.EstadoDeCobranca = ordemDTO.EnderecoDeCobranca?.Estado;
            this.NumeroDeCobranca = ordemDTO.EnderecoDeCobranca?.Numero;
            this.CondicaoDePagamento = ordemDTO.CondicaoDePagamento;
            this.DadosBancarios = ordemDTO.DadosBancarios;
            this.DataDeElaboracao = ordemDTO.Data.ToDateTime().Value;
            this.Desconto = ordemDTO.ValorDoDesconto;
            this.FormaDePagamento = ordemDTO.FormaDePagamento;
            this.IdAnoAgricola = ordemDTO.IdAnoAgricola;
            this.IdCultura = ordemDTO.IdCultura;
            this.IdEmpresa = ordemDTO.IdEmpresa;
            this.IdFornecedor = ordemDTO.IdFornecedor;
            this.IdMapa = ordemDTO.IdMapa;
            this.IdMoeda = ordemDTO.Cambio?.IdMoeda ?? 1;
            this.IdUnidadeDeNegocio = ordemDTO.IdCentroDeInvestimento;
            this.InscricaoEstadual = inscricaoEstadual?.Numero;
            this.NumeroDoPedido = ordemDTO.NumeroDoPedido;
            this.Observacoes = ordemDTO.Observacoes;
            this.PrazoDeEntrega = ordemDTO.PrazoDeEntrega;
            this.QuantidadeDeItens = ordemDTO.Itens?.Count<OrdemDeCompraIntegracaoRequestDTO.ItemDTO>() ?? 0;
            this.Situacao = obtemSituacao();
            this.TipoDeOrdem = ordemDTO.TipoDeOrdem;
            this.Titulo = ordemDTO.Titulo;
            this.Total = ordemDTO.ValorLiquido;
            this.ValorBruto = ordemDTO.Itens?.Sum<OrdemDeCompraIntegracaoRequestDTO.ItemDTO>((Func<OrdemDeCompraIntegracaoRequestDTO.ItemDTO, Decimal>)(i => i.ValorBruto)) ?? Decimal.Zero;


            int obtemSituacao()
            {
                if (ordemDTO.IdOrdem > 0)
                    return this.Situacao;
                return ordemDTO.IsPreAprovada ? 1 : 0;
            }
            this.VariacaoPercentualPermitida = ordemDTO.VariacaoPercentualPermitida;
            this.Itens.ForEach(i => this.PropertyChanged -= i.OrdemChanged);
            this.Itens.Clear();
            if (ordemDTO.Itens != null)
            {
                foreach (OrdemDeCompraIntegracaoRequestDTO.ItemDTO iten1 in ordemDTO.Itens)
                {
                    OrdemDeCompraBO.ItemBO itemBo = new OrdemDeCompraBO.ItemBO()
                    {
                        Aplicacao = iten1.Aplicacao,
                        Id = iten1.Id,

                        IdCultura = iten1.IdCultura,
                        Desconto = iten1.ValorDoDesconto,
                        Destino = ordemDTO.TipoDeOrdem == "Compra" ? iten1.Destino : "Consumo",
                        Especificacao = iten1.EspecificacoesAdicionais,
                        IdItemDeEstoque = iten1.IdItemDeEstoque,
                        IdItemDeImobilizado = iten1.IdItemDeImobilizado,
                        IdOperacaoAgricola = iten1.IdOperacaoAgricola,
                        IdOrdem = ordemDTO.IdOrdem,
                        IdUnidadeDeMedida = iten1.IdUnidadeDeMedida,
                        NomeDoItem = iten1.NomeDoProduto,
                        PrecoUnitario = iten1.PrecoUnitario.GetValueOrDefault(),
                        Prioridade = iten1.Prioridade,
                        Quantidade = iten1.Quantidade,
                        Referencia = iten1.Referencia,
                        ReferenciaAlternativa = iten1.ReferenciaAlternativa,
                        ValorBruto = iten1.ValorBruto,
                        ValorDaCompra = iten1.ValorLiquido,
                        ValorRateioDesconto = iten1.ValorRateioDesconto,
                        ValorUnitarioMedio = iten1.Quantidade == Decimal.Zero ? iten1.ValorLiquido : Decimal.Round(iten1.ValorLiquido / iten1.Quantidade, 4)
                    };
                   OrdemDeCompraBO.ItemBO itemBo2 = itemBo;
                    this.AdicionaItem(itemBo2);
                    itemBo2.RemoveOrigens((IEnumerable<OrdemDeCompraBO.OrigemDeItem>)itemBo2.Origens);
                    if (iten1.Origens != null)
                    {
                        foreach (OrdemDeCompraIntegracaoRequestDTO.OrigemDTO origin in iten1.Origens)
                        {
                            OrdemDeCompraBO.OrigemDeItem origens = new OrdemDeCompraBO.OrigemDeItem()
                            {
                                Id = origin.IdOrigem,
                                IdItemDeOrdem = iten1.Id,
                                IdItemDeRequisicao = origin.IdItemDeRequisicao,
                                Quantidade = origin.Quantidade
                            };
                            itemBo2.AdicionaOrigem(origens);
                        }
                    }
                }
            }
            this.Parcelas.ForEach(p => this.PropertyChanged -= p.OrdemChanged);
            this.Parcelas.Clear();
            if (ordemDTO.Parcelas != null)
            {
                foreach (OrdemDeCompraIntegracaoRequestDTO.ParcelaDTO parcela1 in ordemDTO.Parcelas)
                {
                    OrdemDeCompraBO.Parcela parcela2 = new OrdemDeCompraBO.Parcela();
                    parcela2.DataVencimento = parcela1.DataVencimento.ToDateTime().Value;
                    OrdemDeCompraBO.Parcela parcela3 = parcela2;
                    DateTime? nullable;
                    if (parcela1.MesDeReferencia != null)
                        nullable = new DateTime?(new DateTime(parcela1.MesDeReferencia.Left(4).ToInt(), parcela1.MesDeReferencia.Right(2).ToInt(), 1));
                    else
                        nullable = new DateTime?();
                    parcela3.MesDeReferencia = nullable;
                    parcela2.IdOrdem = ordemDTO.IdOrdem;
                    parcela2.Numero = parcela1.NumeroParcela;
                    parcela2.Valor = parcela1.Valor;
                    OrdemDeCompraBO.Parcela parcela = parcela2;
                    this.AdicionaParcela(parcela);
                }
            }
            if (ordemDTO.Cambio == null)
            {
                this.documentoEmMoedaEstrangeira = (DocumentoEmMoedaEstrangeiraBO)null;
                this.ValorAtualEmMoedaCorrente = ordemDTO.ValorLiquido;
                this.ValorDaVariacaoCambial = Decimal.Zero;
                this.ValorLiquidoEmMoedaCorrente = ordemDTO.ValorLiquido;
            }
            else
            {
                ValorDeMoedaBO valorDeMoedaBo = this.repositorio.ValoresDeMoedas.ConsultaUltimoValor(ordemDTO.Cambio.IdMoeda);
                if (valorDeMoedaBo == null)
                {
                    MoedaBO moedaBo = this.repositorio.Moedas.ConsultaMoeda(ordemDTO.Cambio.IdMoeda);
                    throw new Exception("Não foi encontrada uma taxa de câmbio recente para " + moedaBo.Nome + "!");
                }
                OrdemDeCompraBO ordemDeCompraBo = this;
                DocumentoEmMoedaEstrangeiraBO moedaEstrangeiraBo = new DocumentoEmMoedaEstrangeiraBO();
                moedaEstrangeiraBo.IdMoeda = ordemDTO.Cambio.IdMoeda;
                moedaEstrangeiraBo.TipoDeDocumento = "Ordem de Compra";
                moedaEstrangeiraBo.IdDocumento = this.Id;
                moedaEstrangeiraBo.DataDoCambioInicial = ordemDTO.Cambio.DataDeReferencia.ToDateTime().Value;
                moedaEstrangeiraBo.TaxaDeCambioInicial = ordemDTO.Cambio.TaxaDeCambio;
                moedaEstrangeiraBo.DataDoCambioFinal = valorDeMoedaBo.Data;
                moedaEstrangeiraBo.TaxaDeCambioFinal = valorDeMoedaBo.ValorVenda;
                moedaEstrangeiraBo.ValorPrincipal = ordemDTO.ValorLiquido;
                int? situacaoDoCambioAtual = ordemDTO.SituacaoDoCambioAtual;
                moedaEstrangeiraBo.IdSituacaoDoCambio = situacaoDoCambioAtual.HasValue ? situacaoDoCambioAtual.GetValueOrDefault() : SituacaoDeCambioVO.NaoSeAplica.Id;
                ordemDeCompraBo.documentoEmMoedaEstrangeira = moedaEstrangeiraBo;
                this.documentoEmMoedaEstrangeira.Calcula();
                this.ValorAtualEmMoedaCorrente = this.documentoEmMoedaEstrangeira.ValorTotalAoCambioFinal;
                this.ValorDaVariacaoCambial = this.documentoEmMoedaEstrangeira.ValorDaVariacaoCambialTotal;
                this.ValorLiquidoEmMoedaCorrente = this.documentoEmMoedaEstrangeira.ValorTotalAoCambioFinal;
            }
        }
        public void AtualizaPercentagensDeDescontoDORNEVO(
          Decimal percentagemDeDescontoPecas,
          Decimal percentagemDeDescontoServicos)
        {
            int num1 = this.repositorio.ParametrosDeSistema.ValorDeParametroAsInt("DORNEVO_ID_ITEM_DE_ESTOQUE_PECAS");
            int num2 = this.repositorio.ParametrosDeSistema.ValorDeParametroAsInt("DORNEVO_ID_ITEM_DE_ESTOQUE_SERVICOS");
            foreach (OrdemDeCompraBO.ItemBO iten in this.Itens)
            {
                int? idItemDeEstoque = iten.IdItemDeEstoque;
                int num3 = num1;
                if (!(idItemDeEstoque.GetValueOrDefault() == num3 & idItemDeEstoque.HasValue))
                {
                    idItemDeEstoque = iten.IdItemDeEstoque;
                    int num4 = num2;
                    if (!(idItemDeEstoque.GetValueOrDefault() == num4 & idItemDeEstoque.HasValue))
                        continue;
                }
                OrdemDeCompraBO.ItemBO itemBo = iten;
                idItemDeEstoque = iten.IdItemDeEstoque;
                int num5 = num1;
                Decimal num6 = idItemDeEstoque.GetValueOrDefault() == num5 & idItemDeEstoque.HasValue ? Decimal.Round(iten.ValorBruto * percentagemDeDescontoPecas / 100M, 2) : Decimal.Round(iten.ValorBruto * percentagemDeDescontoServicos / 100M, 2);
                itemBo.Desconto = num6;
                iten.ValorDaCompra = iten.ValorBruto - iten.Desconto;
                iten.ValorUnitarioMedio = iten.Quantidade == Decimal.Zero ? Decimal.Zero : Decimal.Round(iten.ValorDaCompra / iten.Quantidade, 2);
            }
            this.ValorBruto = this.Itens.Sum<OrdemDeCompraBO.ItemBO>((Func<OrdemDeCompraBO.ItemBO, Decimal>)(i => i.ValorBruto));
            this.Total = this.Itens.Sum<OrdemDeCompraBO.ItemBO>((Func<OrdemDeCompraBO.ItemBO, Decimal>)(i => i.ValorDaCompra));
            this.ValorAtualEmMoedaCorrente = this.Total;
            this.ValorLiquidoEmMoedaCorrente = this.Total;
            Decimal num7 = this.Parcelas.Sum<OrdemDeCompraBO.Parcela>((Func<OrdemDeCompraBO.Parcela, Decimal>)(p => p.Valor));
            Decimal num8 = this.Total - num7;
            if (!this.Parcelas.Any<OrdemDeCompraBO.Parcela>())
                return;
            this.Parcelas.First<OrdemDeCompraBO.Parcela>().Valor += num8;
        }
        public List<ParametrosParaEMail> GeraSolicitacoesDeAprovacao(IEnumerable<int> idsUsuarios)
        {
            if (this.repositorio.ParametrosDeSistema.ValorDeParametroAsBool("VERIFICAR_PARCELAS_VENCIDAS_ORDEM_DE_COMPRA"))
            {
                List<OrdemDeCompraBO.Parcela> list = this.Parcelas.Where<OrdemDeCompraBO.Parcela>((Func<OrdemDeCompraBO.Parcela, bool>)(p => p.DataVencimento < DateTime.Today)).ToList<OrdemDeCompraBO.Parcela>();
                if (list.Any<OrdemDeCompraBO.Parcela>())
                    throw new Exception(string.Format("A ordem possui {0} parcela(s) vencida(s)!", (object)list.Count));
            }
            ModeloDeEmailBO consulta = this.repositorio.ModelosDeEmails.Consulta("Solicitacao de aprovacao de ordem de compra", this.IdEmpresa);
            if (consulta == null)
                throw new Exception("Modelo de e-mail de solicitação não encontrado!");
            consulta.Repositorio = this.repositorio;
            string str = this.repositorio.ParametrosDeSistema.ValorDeParametro("URL_BASE");
            if (string.IsNullOrEmpty(str))
                throw new Exception("Url base não parametrizada!");
            List<UsuarioBO> usuarioBoList = this.repositorio.Usuarios.ListaUsuarios(idsUsuarios);
            if (usuarioBoList.Count != idsUsuarios.Count<int>())
                throw new Exception("Usuário(s) de destino não encontrado(s)!");
            List<ParametrosParaEMail> paramentrosParaEmails = new List<ParametrosParaEMail>();
            foreach (UsuarioBO usuarioBo in usuarioBoList)
            {
                ParametrosParaEMail parametrosParaEmail = new ParametrosParaEMail()
                {
                    Host = consulta.Conta.ServidorSMTP,
                    Porta = consulta.Conta.Porta,
                    NomeDoUsuario = consulta.Conta.Usuario,
                    Senha = consulta.Conta.Senha,
                    Token = consulta.Conta.Token,
                    IsSslHabilitado = consulta.Conta.IsSslHabilitado,
                    Remetente = consulta.Conta.Usuario,
                    Destinatarios = new List<string>() { usuarioBo.Email },
                    EmailsParaResposta = consulta.Conta.EmailParaResposta,
                    Assunto = consulta.Assunto.Replace("[Número da OC]", this.Id.ToString()).Replace("[Número do Pedido]", this.NumeroDoPedido),
                    Texto = "<body style='font-family: Calibri,Tahoma, Arial; font-size: 11pt'>" + consulta.Texto
                };
                parametrosParaEmail.Texto = parametrosParaEmail.Texto.Replace("\n", "<br/>");
                parametrosParaEmail.Texto = parametrosParaEmail.Texto.Replace("[Número da OC]", this.Id.ToString());
                parametrosParaEmail.Texto = parametrosParaEmail.Texto.Replace("[Número do Pedido]", this.NumeroDoPedido);
                parametrosParaEmail.Texto = parametrosParaEmail.Texto.Replace("[Link]", string.Format("<a href={0}/Documentos/OrdensDeCompras/FormularioDeAprovacao/{1}/{2}/{3}>Ver detalhes da ordem</a>", (object)str, (object)repositorio.DatabaseName, (object) this.Uid, (object)usuarioBo.Id));
                parametrosParaEmail.Texto += "</body>";
                paramentrosParaEmails.Add(parametrosParaEmail);
            }
            return paramentrosParaEmails;
        }
        public EventoBO Aprova(UsuarioBO usuario)
        {
            if (this.IsCancelada)
                throw new Exception(string.Format("A ordem {0:#} está cancelada!", (object)this.Id));
            if (this.Id > 0 && this.IsAprovada)
                throw new Exception(string.Format("A ordem {0:#} já foi aprovada!", (object)this.Id));
            if (this.repositorio.ParametrosDeSistema.ValorDeParametroAsBool("VERIFICAR_PARCELAS_VENCIDAS_ORDEM_DE_COMPRA"))
            {
                List<OrdemDeCompraBO.Parcela> list = this.Parcelas.Where<OrdemDeCompraBO.Parcela>((Func<OrdemDeCompraBO.Parcela, bool>)(p => p.DataVencimento < DateTime.Today)).ToList<OrdemDeCompraBO.Parcela>();
                if (list.Any<OrdemDeCompraBO.Parcela>())
                    throw new Exception(string.Format("A ordem {0:#} possui {1} parcela(s) vencida(s)!", (object)this.Id, (object)list.Count));
            }
            if (this.IsAprovacaoPorAlcada && usuario.ValorAlcadaCompras < this.ValorLiquidoEmMoedaCorrente)
                throw new Exception("Alçada insuficiente!");
            if (this.IsRequerDuplaAlcada && this.IsJaPossuiPrimeiraAprovacao && this.Aprovacoes.First<TransacaoRealizadaBO>().NomeDoUsuario == usuario.Nome)
                throw new Exception("Não é permitida dupla aprovação pelo mesmo usuário!");
            if (!this.IsAprovacaoPorAlcada || !this.IsRequerDuplaAlcada || this.IsJaPossuiPrimeiraAprovacao)
                this.Situacao = 1;
            OrdemDeCompraAprovada compraAprovada = new OrdemDeCompraAprovada()
            {
                IdOrdem = this.Id,
                IdAprovador = usuario.Id,
                NomeDoAprovador = usuario.Nome
            };
            return new EventoBO()
            {
                Classe = "OrdemDeCompraAprovada",
                Dados = JsonConvert.SerializeObject((object)compraAprovada),
                DataEHoraDaCriacao = DateTime.Now,
                IdOrigem = this.Id,
                IdUsuario = usuario.Id,
                Origem = "OrdemDeCompraBO",
                Repositorio = this.Repositorio
            };
        }
        public void ReportaAprovacao(string nomeDoAprovador)
        {
            try
            {
                TransacaoRealizadaBO transacaoRealizadaBo = this.repositorio.TransacoesRealizadas.ListaTransacoes("ORDENS DE COMPRAS", this.Id).Where<TransacaoRealizadaBO>((Func<TransacaoRealizadaBO, bool>)(t => t.Transacao == "SOLICITAÇÃO DE APROVAÇÃO")).OrderByDescending<TransacaoRealizadaBO, int>((Func<TransacaoRealizadaBO, int>)(t => t.Id)).FirstOrDefault<TransacaoRealizadaBO>();
                if (transacaoRealizadaBo == null)
                    return;
                UsuarioBO usuarioBo = this.repositorio.Usuarios.Consulta(transacaoRealizadaBo.NomeDoUsuario);
                if (usuarioBo == null || string.IsNullOrWhiteSpace(usuarioBo.Email))
                    return;
                ModeloDeEmailBO consulta = this.repositorio.ModelosDeEmails.Consulta("Solicitacao de aprovacao de ordem de compra", this.IdEmpresa);
                if (consulta == null)
                    return;
                consulta.Repositorio = this.repositorio;
                ParametrosParaEMail parametrosParaEmail = new ParametrosParaEMail()
                {
                    Host = consulta.Conta.ServidorSMTP,
                    Porta = consulta.Conta.Porta,
                    NomeDoUsuario = consulta.Conta.Usuario,
                    Senha = consulta.Conta.Senha,
                    Token = consulta.Conta.Token,
                    IsSslHabilitado = consulta.Conta.IsSslHabilitado,
                    Remetente = consulta.Conta.Usuario,
                    Destinatarios = new List<string>() { usuarioBo.Email },
                    EmailsParaResposta = consulta.Conta.EmailParaResposta,
                    Assunto = string.Format("Ordem de compra {0} aprovada", (object)this.Id),
                    Texto = "<body style='font-family: Calibri,Tahoma, Arial; font-size: 11pt'><br/><br/>"
                };
                parametrosParaEmail.Texto += string.Format("Ordem: {0}<br/>", (object)this.Id);
                parametrosParaEmail.Texto = parametrosParaEmail.Texto + "Pedido: " + this.NumeroDoPedido + "<br/>";
                parametrosParaEmail.Texto = parametrosParaEmail.Texto + "Fornecedor: " + this.Fornecedor.Nome + "<br/>";
                parametrosParaEmail.Texto = parametrosParaEmail.Texto + "Aprovador: " + nomeDoAprovador + "<br/>";
                parametrosParaEmail.Texto += "</body>";
                new EmailSender().Send(parametrosParaEmail, (List<Attachment>)null);
            }
            catch
            {
            }
        }
        public void Cancela()
        {
            if (this.IsCancelada)
                throw new Exception("Ordem já cancelada!");
            if (this.IsAprovada)
            {
                UsuarioBO usuarioDaSessao = this.repositorio.Usuarios.ConsultaUsuarioDaSessao();
                if (this.repositorio.PermissoesPorFuncionalidade.ConsultaPermissao(usuarioDaSessao.IdPerfil, 145) == null)
                    throw new Exception("Sem permissão para cancelar ordens já aprovadas!");
            }
            foreach (OrdemDeCompraBO.ItemBO iten in this.Itens)
                iten.RemoveOrigens((IEnumerable<OrdemDeCompraBO.OrigemDeItem>)iten.Origens);
            this.Situacao = 4;
        }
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
        public bool ContemItem(int idItemDeOrdem)
        {
            return this.Itens.Select<OrdemDeCompraBO.ItemBO, int>((Func<OrdemDeCompraBO.ItemBO, int>)(i => i.Id)).Contains<int>(idItemDeOrdem);
        }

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
                    this.unidadeDeMedida = (UnidadeDeMedidaBO)null;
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
            public void AdicionaOrigem(OrdemDeCompraBO.OrigemDeItem origem)
            {
                this.Origens.Add(origem);
                origem.IdItemDeOrdem = this.Id;
                origem.Repositorio = this.repositorio;
                this.PropertyChanged += new PropertyChangedEventHandler(origem.ItemChanged);
            }
            public void AdicionaOrigens(IEnumerable<OrdemDeCompraBO.OrigemDeItem> origens)
            {
                foreach (OrdemDeCompraBO.OrigemDeItem origen in origens)
                    this.AdicionaOrigem(origen);
            }
            public void OrdemChanged(object sender, PropertyChangedEventArgs e)
            {
                string propertyName = e.PropertyName;
                if (propertyName == "Id")
                {
                    this.IdOrdem = (sender as OrdemDeCompraBO).Id;
                }
                else
                {
                    if (!(propertyName == "Repositorio"))
                        return;
                    this.repositorio = (sender as OrdemDeCompraBO).Repositorio;
                }
            }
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
            public void RemoveOrigens(IEnumerable<OrdemDeCompraBO.OrigemDeItem> origens)
            {
                foreach (OrdemDeCompraBO.OrigemDeItem origen in origens.ToList<OrdemDeCompraBO.OrigemDeItem>())
                    this.RemoveOrigem(origen);
            }

            public void ValidaQuantidadeEntregue()
            {
                if (this.repositorio.EntregasDeCompras.ListaTotaisEntreguesPorItemDeOrdem(new List<int>()
                                    {
                                        this.Id
                                    }).Any<DataTransfer.DTO.TotalEntreguePorItemDeOrdemDeCompraDTO>((Func<DataTransfer.DTO.TotalEntreguePorItemDeOrdemDeCompraDTO, bool>)(e => e.QuantidadeEntregue > e.QuantidadePedida)))
                    throw new Exception("Quantidade(s) acima da ordem de compra!");
            }
        }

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
            public DateTime? MesDeReferencia
            {
                get => mesDeReferencia;
                set
                {
                    if (Nullable.Equals(mesDeReferencia, value))
                        return;
                    this.mesDeReferencia = value.HasValue ? new DateTime?(DateTime.SpecifyKind(value.Value, DateTimeKind.Utc)) : new DateTime?();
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
            public void OrdemChanged(object sender, PropertyChangedEventArgs e)
            {
                string propertyName = e.PropertyName;
                if (propertyName == "Id")
                {
                    this.IdOrdem = (sender as OrdemDeCompraBO).Id;
                }
                else
                {
                    if (!(propertyName == "Repositorio"))
                        return;
                    this.repositorio = (sender as OrdemDeCompraBO).Repositorio;
                }
            }
        }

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
            public void ItemChanged(object sender, PropertyChangedEventArgs e)
            {
                string propertyName = e.PropertyName;
                if (propertyName == "Id")
                {
                    this.IdItemDeOrdem = (sender as OrdemDeCompraBO.ItemBO).Id;
                }
                else
                {
                    if (!(propertyName == "Repositorio"))
                        return;
                    this.repositorio = (sender as OrdemDeCompraBO.ItemBO).Repositorio;
                }
            }
        }
    }
}
