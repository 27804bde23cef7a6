/*
 * Builds the in-memory model of a bank payment remittance file from a payment authorization and
 * the paying company's bank account. BuildRemessa resolves the bank and rejects authorizations it
 * cannot turn into a file. It then fills the file header and calls one private lot builder per
 * payment kind in a fixed order, numbering the lots 1, 2, 3 as it goes. Each lot builder returns a
 * lot with its own header, detail segments and trailer, and their record counts and totals feed
 * the file trailer. The resolved bank is kept in a field that every lot builder reads, so lots can
 * only be built after BuildRemessa has set it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using Domain.interfaces;
using Constants;
using Constants.VO;
using Infra.TypeExtension;
using Newtonsoft.Json;
using DataTransfer.DTO;

namespace Domain.Financeiro
{
    /// <summary>
    /// Stateful builder: the bank chosen by the last BuildRemessa call stays in a field, and the
    /// lot builders rely on it.
    /// </summary>
    public class RemessaDePagamentosBuilder
    {
        /// <summary>
        /// Repository used only to read the system parameter that supplies the payment type for
        /// payroll lots.
        /// </summary>
        private readonly IRepositorio repositorio;
        /// <summary>
        /// Bank settings resolved from the account's bank code at the start of BuildRemessa. They
        /// supply the layout versions and drive the bank-specific choices in every lot builder.
        /// </summary>
        private BancoVO banco;

        /// <summary>
        /// Keeps the repository for later parameter lookups; no bank is resolved until BuildRemessa
        /// runs.
        /// </summary>
        public RemessaDePagamentosBuilder(IRepositorio repositorio)
        {
            this.repositorio = repositorio;
        }

        /// <summary>
        /// Validates the authorization against the account, builds the header, creates only the
        /// lots that have items, and then closes the file with totals. Any rule that fails throws a
        /// plain Exception with a Portuguese message for the user, and nothing is returned in that
        /// case. Lots are added in this order: own-bank deposits, deposits to other banks, Pix by
        /// key, Pix by account data, own-bank boletos, other-bank boletos.
        /// </summary>
        public RemessaDePagamentosDTO BuildRemessa(ContaCorrenteBO contaCorrente, AutorizacaoDePagamentoBO autorizacao)
        {
            // Stored in the field before anything else, because every lot builder reads it. A null
            // result means the bank has no remittance settings, and the check just below stops the
            // call.
            this.banco = Constants.Constants.Bancos.Banco(contaCorrente.Banco.Codigo);

            if (banco == null)
                throw new Exception("Ainda não há suporte a geração de arquivos de pagamentos para o banco " + contaCorrente.Banco.Nome + "!");

            // An authorization without items would yield a file with no lots, so it is refused
            // here.
            if (!autorizacao.Itens.Any())
                throw new Exception("Não há títulos para compor a remessa!");

            // Every item must fall into one of the four supported groups. For example, 5 items of
            // which 3 are deposits and 1 is a boleto give 5 - 4 = 1, so the check below throws. If
            // all 5 are covered, the difference is 0 and building goes on.
            var numeroDeItens = autorizacao.Itens.Count;
            var numeroDeItensPermitidos = autorizacao.DepositosEmContaCorrente.Count + autorizacao.TitulosEmCobranca.Count + autorizacao.TransferenciasPixComChave.Count + autorizacao.TransferenciasPixSemChave.Count;

            if (numeroDeItens - numeroDeItensPermitidos > 0)
                throw new Exception("A autorização possui títulos com forma de cobrança incompatível com remessa bancária!\nOs tipos compatíveis são Boleto, Depósito e Pix!");

            // Pix items cannot share a file with deposits or boletos. An authorization with 2 Pix
            // transfers and 1 boleto is refused, while one holding only Pix passes. Pix with and
            // without a key may still be mixed.
            if (autorizacao.TransferenciasPixComChave.Any() || autorizacao.TransferenciasPixSemChave.Any())
                if (autorizacao.DepositosEmContaCorrente.Any() || autorizacao.TitulosEmCobranca.Any())
                    throw new Exception("Para esta operação as transferências Pix devem compor uma autorização à parte que contenha apenas essa forma de pagamento!");

            // Every lot header copies the head-office street, number, complement, city, postal
            // code and state. A missing address is therefore caught here instead of failing inside
            // a lot builder.
            if (contaCorrente.Empresa.EnderecoDaSede == null) throw new Exception("Endereço da sede da empresa pagadora não cadastrado!");
            // Only Banco do Brasil demands the agreement code at this point; for other banks an
            // empty code is copied into the headers as it is.
            if (banco == Constants.Constants.Bancos.BancoDoBrasil && String.IsNullOrEmpty(contaCorrente.CodigoDoConvenioDePagamentos))
                    throw new Exception("Código do convênio não informado no cadastro da conta corrente!");
            

            // File header. The agency and account check digits are the last character of the
            // stored strings: an account number "123456" gives account 12345 and digit "6". The
            // file number is the account's stored counter plus one; this method only reads the
            // counter and does not write the new value back. Company and bank names are cut to 30
            // characters. The inscription type is 2 for a legal entity and 1 otherwise.
            var remessa = new RemessaDePagamentosDTO
            {
                Cabecalho = new RemessaDePagamentosDTO.CabecalhoDeArquivo
                {
                    CodigoDoBanco = contaCorrente.Banco.Codigo.ToInt(),
                    VersaoDoLayout = banco.VersaoDoLayoutDoArquivoDePagamentos,
                    TipoDeInscricaoDaEmpresa = contaCorrente.Empresa.IsJuridica ? 2 : 1,
                    InscricaoDaEmpresa = contaCorrente.Empresa.CnpjCpf.DesformataCnpjCpf(),
                    CodigoDoConvenio = contaCorrente.CodigoDoConvenioDePagamentos,
                    CodigoDaAgencia = contaCorrente.CodigoAgenciaSemDigitoVerificador,
                    DigitoVerificadorDaAgencia = contaCorrente.CodigoAgencia.Right(1),
                    NumeroDaContaCorrente = contaCorrente.Numero.RemoveRight(1).ToLong(),
                    DigitoVerificadorDaConta = contaCorrente.Numero.Right(1),
                    NomeDaEmpresa = contaCorrente.Empresa.RazaoSocial.Truncate(30),
                    NomeDoBanco = contaCorrente.Banco.Nome.Truncate(30),
                    CodigoRemessaRetorno = 1,
                    DataEHoraDaGeracao = DateTime.Now,
                    NumeroDoArquivo = contaCorrente.NumeroDoArquivoDePagamentos + 1,
                    DensidadeDeGravacao = 0
                },
                LotesDeTitulos = new List<RemessaDePagamentosDTO.LoteDeTitulos>()
            };

            // Running lot number shared by all lot builders. Each created lot pre-increments it,
            // so lots are numbered from 1 without gaps. With own-bank deposits, deposits to other
            // banks and other-bank boletos, the lots get 1, 2 and 3.
            var codigoDoLote = 0;

            // Deposits are split by the favored bank. Those in the paying bank go into one lot and
            // the rest into a transfer lot, each with its own lot number.
            if (autorizacao.DepositosEmContaCorrente.Any())
            {
                // Because Pix cannot be mixed with deposits, own-bank deposits, when present, take
                // lot 1.
                if (autorizacao.DepositosEmContaCorrenteDoProprioBanco.Any())
                    remessa.LoteDeDepositosProprioBanco = criaLoteDeDepositosEmContaCorrente(++codigoDoLote, FormaDePagamentoRemessaBancariaVO.CreditoEmContaCorrenteProprioBanco.Codigo, autorizacao.DataDeReferencia, contaCorrente, autorizacao.DepositosEmContaCorrenteDoProprioBanco);
                if (autorizacao.DepositosEmContaCorrenteDeOutrosBancos.Any())
                {
                    // Santander transfers to other banks use the DocC payment form, and every
                    // other bank uses TedOutroTitular. Both go through the same deposit lot
                    // builder.
                    var formaDePagamentoDeDocOuTed = banco == Constants.Constants.Bancos.Santander ? FormaDePagamentoRemessaBancariaVO.DocC.Codigo : FormaDePagamentoRemessaBancariaVO.TedOutroTitular.Codigo;
                    remessa.LoteDeTed = criaLoteDeDepositosEmContaCorrente(++codigoDoLote, formaDePagamentoDeDocOuTed, autorizacao.DataDeReferencia, contaCorrente, autorizacao.DepositosEmContaCorrenteDeOutrosBancos);
                }
            }

            // Both Pix lots use the same PixTransferencia payment form. They differ only in how
            // the receiver is identified: by Pix key or by bank account data.
            if (autorizacao.TransferenciasPixComChave.Any())
                remessa.LoteDePixComChave = criaLoteDeTransferenciasPixComChave(++codigoDoLote, FormaDePagamentoRemessaBancariaVO.PixTransferencia.Codigo, autorizacao.DataDeReferencia, contaCorrente, autorizacao.TransferenciasPixComChave);

            // Runs after the keyed Pix lot, so when both exist the keyed lot is 1 and this one is
            // 2.
            if (autorizacao.TransferenciasPixSemChave.Any())
                remessa.LoteDePixSemChave = criaLoteDeTransferenciasPixSemChave(++codigoDoLote, FormaDePagamentoRemessaBancariaVO.PixTransferencia.Codigo, autorizacao.DataDeReferencia, contaCorrente, autorizacao.TransferenciasPixSemChave);


            // Boletos are split by the bank that issued them. The paying bank's boletos get the
            // TitulosProprioBanco form and the others get TitulosOutrosBancos. Unlike the other
            // kinds, these lots go into a list rather than a single property.
            if (autorizacao.TitulosEmCobranca.Any())
            {
                if (autorizacao.TitulosEmCobrancaNoProprioBanco.Any())
                    remessa.LotesDeTitulos.Add(criaLoteDeTitulosEmCobranca(++codigoDoLote, FormaDePagamentoRemessaBancariaVO.TitulosProprioBanco.Codigo, autorizacao.DataDeReferencia, contaCorrente, autorizacao.TitulosEmCobrancaNoProprioBanco));
                if (autorizacao.TitulosEmCobrancaEmOutrosBancos.Any())
                    remessa.LotesDeTitulos.Add(criaLoteDeTitulosEmCobranca(++codigoDoLote, Constants.VO.FormaDePagamentoRemessaBancariaVO.TitulosOutrosBancos.Codigo, autorizacao.DataDeReferencia, contaCorrente, autorizacao.TitulosEmCobrancaEmOutrosBancos));
            }

            // File trailer, with lot code 9999 and record type 9. The lot count adds one for each
            // single lot present, plus the number of boleto lots in the list. The record count
            // sums each lot's own count and adds 2 for the file header and trailer: a deposit lot
            // of 8 records and a boleto lot of 4 give 14.
            remessa.Rodape = new RemessaDePagamentosDTO.RodapeDeArquivo
            {
                CodigoDoBanco = contaCorrente.Banco.Codigo.ToInt(),
                CodigoDoLote = 9999,
                TipoDeRegistro = 9,
                QuantidadeDeLotes = (remessa.LoteDeDepositosProprioBanco == null ? 0 : 1) + (remessa.LoteDeTed == null ? 0 : 1) +
                                    remessa.LotesDeTitulos.Count + 
                                    (remessa.LoteDePixComChave == null ? 0 : 1) + (remessa.LoteDePixSemChave == null ? 0 : 1),
                QuantidadeDeRegistros = 
                                    (remessa.LoteDeDepositosProprioBanco == null ? 0 : remessa.LoteDeDepositosProprioBanco.Rodape.QuantidadeDeRegistros) +
                                    (remessa.LoteDeTed == null ? 0 : remessa.LoteDeTed.Rodape.QuantidadeDeRegistros) +
                                    remessa.LotesDeTitulos.Sum(l => l.Rodape.QuantidadeDeRegistros) + 
                                    (remessa.LoteDePixComChave == null ? 0 : remessa.LoteDePixComChave.Rodape.QuantidadeDeRegistros) + 
                                    (remessa.LoteDePixSemChave == null ? 0 : remessa.LoteDePixSemChave.Rodape.QuantidadeDeRegistros) + 2,
                QuantidadeDeContasParaConciliacao = 0
            };

            // Total of the file. Boleto and deposit lots contribute their trailer totals, while
            // Pix lots are summed from their A segments, which is the same figure their trailers
            // hold.
            var valorDaRemessa = remessa.LotesDeTitulos.Sum(l => l.Rodape.ValorDosPagamentos) +
                                 (remessa.LoteDeDepositosProprioBanco == null ? 0 : remessa.LoteDeDepositosProprioBanco.Rodape.ValorDosPagamentos) +
                                 (remessa.LoteDeTed == null ? 0 : remessa.LoteDeTed.Rodape.ValorDosPagamentos) +
                                 (remessa.LoteDePixComChave == null ? 0 : remessa.LoteDePixComChave.Transferencias.Sum(t => t.SegmentoA.ValorDoPagamento)) +
                                 (remessa.LoteDePixSemChave == null ? 0 : remessa.LoteDePixSemChave.Transferencias.Sum(t => t.SegmentoA.ValorDoPagamento));

            // The file is only returned when its total matches the authorized value exactly. For
            // example, lots adding to 1,500.00 against an authorization of 1,450.00 throw with
            // both amounts in the message, each shown with two decimals and group separators.
            if (valorDaRemessa != autorizacao.ValorAutorizado)
            {
                var sb = new StringBuilder();
                sb.AppendLine("O valor da remessa não confere com o valor autorizado!");
                sb.AppendLine();
                sb.AppendLine($"Valor da remessa: R$ {valorDaRemessa:#,##0.00}");
                sb.AppendLine($"Valor autorizado: R$ {autorizacao.ValorAutorizado:#,##0.00}");
                
                throw new Exception(sb.ToString());
            }

            // Lot properties for kinds with no items stay null, and the boleto list may be empty;
            // the trailer sums above already allow for both.
            return remessa;
        }

        /// <summary>
        /// Builds a deposit lot for either own-bank credits or transfers to other banks, chosen by
        /// formaDePagamento. Items are grouped per supplier, and each supplier gets one A segment
        /// and one B segment. Several bills of the same supplier therefore become a single deposit
        /// for their summed authorized value. Throws when a supplier has no bank account. The items
        /// must not be empty, since the first item decides the payroll check.
        /// </summary>
        private RemessaDePagamentosDTO.LoteDeDepositos criaLoteDeDepositosEmContaCorrente(int codigoDoLote, int formaDePagamento, DateTime dataDePagamento, ContaCorrenteBO contaCorrente, IEnumerable<AutorizacaoDePagamentoBO.Item> itens)
        {
            // Only the first item's origin is checked, so that one item decides whether the whole
            // lot is treated as payroll.
            var ehSalario = itens.First().ContaAPagar.Origem == "Folha Pgto";
            // Read on every lot build, even when the payment type ends up not using it. Banco do
            // Brasil lots always get 98; other banks get this parameter for payroll and 20
            // otherwise.
            var codigoCnabTipoDePagamentoSalarios = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("CODIGO_CNAB_TIPO_DE_PAGAMENTO_SALARIOS");
            // Lot header, record type 1 with operation "C". Unlike the file header, the agency and
            // account digits come from the account's dedicated properties. Address fields are cut
            // to fixed widths: street 30, complement 15 and city 20 characters.
            var lote = new RemessaDePagamentosDTO.LoteDeDepositos
            {
                Cabecalho = new RemessaDePagamentosDTO.LoteDeDepositos.CabecalhoDeLote
                {
                    CodigoDoBanco = contaCorrente.Banco.Codigo.ToInt(),
                    CodigoDoLote = codigoDoLote,
                    TipoDeRegistro = 1,
                    TipoDeOperacao = "C",
                    TipoDePagamento = banco.Codigo == Constants.Constants.Bancos.BancoDoBrasil.Codigo
                                        ? 98
                                        : ehSalario ? codigoCnabTipoDePagamentoSalarios : 20,
                    FormaDePagamento = formaDePagamento,
                    VersaoDoLayout = banco.VersaoDoLayoutDoLoteDePagamentos,
                    TipoDeInscricaoDaEmpresa = contaCorrente.Empresa.IsJuridica ? 2 : 1,
                    InscricaoDaEmpresa = contaCorrente.Empresa.CnpjCpf.DesformataCnpjCpf(),
                    CodigoDoConvenio = contaCorrente.CodigoDoConvenioDePagamentos,
                    CodigoDaAgencia = contaCorrente.CodigoAgenciaSemDigitoVerificador,
                    DigitoVerificadorDaAgencia = contaCorrente.DigitoVerificadorDaAgencia,
                    NumeroDaContaCorrente = contaCorrente.NumeroContaSemDigitoVerificador,
                    DigitoVerificadorDaConta = contaCorrente.DigitoVerificadorDaConta,
                    DigitoVerificadorDaAgenciaConta = contaCorrente.DigitoVerificadorDaAgenciaConta,
                    NomeDaEmpresa = contaCorrente.Empresa.RazaoSocial.Truncate(30),
                    FinalidadeDoLote = String.Empty,
                    Historico = String.Empty,
                    EnderecoDaEmpresa = contaCorrente.Empresa.EnderecoDaSede.Logradouro.Truncate(30),
                    NumeroDoLocal = contaCorrente.Empresa.EnderecoDaSede.Numero.ToInt(),
                    ComplementoDoEndereco = contaCorrente.Empresa.EnderecoDaSede.Complemento.Truncate(15),
                    NomeDaCidade = contaCorrente.Empresa.EnderecoDaSede.Municipio.Nome.Truncate(20),
                    Cep = contaCorrente.Empresa.EnderecoDaSede.Cep.ToInt(),
                    SiglaDoEstado = contaCorrente.Empresa.EnderecoDaSede.Municipio.Estado.Sigla
                }
            };

            // ToLookup keeps suppliers in the order they first appear among the items, so the
            // deposit order follows the authorization.
            var depositosDeFornecedores = itens.ToLookup(i => i.ContaAPagar.IdFornecedor);

            lote.Depositos = new List<RemessaDePagamentosDTO.LoteDeDepositos.Deposito>();

            // Record number within the lot, shared by the A and B segments: the first supplier
            // gets 1 and 2, the second gets 3 and 4, and so on.
            var codigoDoRegistro = 0;

            foreach (var deposito in depositosDeFornecedores)
            {
                // Supplier data is taken from the first item of the group; every item in a group
                // has the same supplier id.
                var fornecedor = deposito.First().ContaAPagar.Fornecedor;

                if (fornecedor.ContasCorrentes == null || !fornecedor.ContasCorrentes.Any())
                    throw new Exception("O fornecedor " + fornecedor.Nome + " não possui conta corrente cadastrada!");

                // Only the supplier's first registered account is used; any other accounts are
                // ignored.
                var contaCorrenteDoFavorecido = fornecedor.ContasCorrentes.First();

                // The A segment carries the payment, and the B segment carries the supplier's
                // address and bill details. The clearing-house code is 0 for own-bank credits and
                // 18 otherwise. Currency is "REA" for Itaú and "BRL" for other banks. For
                // Santander, the complementary purpose is "PP" for a savings account and "CC" for
                // any other type; other banks get null. The payer document joins the authorization
                // and supplier ids, for example "42/7". In the B segment, the due date is the
                // earliest in the group, and principal, discounts, interest and fines are summed.
                var depositoDeFornecedor = new RemessaDePagamentosDTO.LoteDeDepositos.Deposito
                {
                    SegmentoA = new RemessaDePagamentosDTO.LoteDeDepositos.DepositoSegmentoA
                    {
                        CodigoDoBanco = contaCorrente.Banco.Codigo.ToInt(),
                        CodigoDoLote = codigoDoLote,
                        TipoDeRegistro = 3,
                        NumeroDoRegistro = ++codigoDoRegistro,
                        Segmento = "A",
                        TipoDeMovimento = 0,
                        CodigoDaInstrucao = 0,
                        CodigoDaCamaraCentralizadora = formaDePagamento == FormaDePagamentoRemessaBancariaVO.CreditoEmContaCorrenteProprioBanco.Codigo ? 0 : 18,
                        CodigoDoBancoFavorecido = contaCorrenteDoFavorecido.Banco.Codigo.ToInt(),
                        CodigoDaAgenciaFavorecida = contaCorrenteDoFavorecido.CodigoAgenciaSemDigitoVerificador,
                        DigitoVerificadorDaAgenciaFavorecida = contaCorrenteDoFavorecido.DigitoVerificadorDaAgencia,
                        NumeroDaContaFavorecida = contaCorrenteDoFavorecido.NumeroContaSemDigitoVerificador,
                        DigitoVerificadorDaContaFavorecida = contaCorrenteDoFavorecido.DigitoVerificadorDaConta,
                        DigitoVerificadorDaAgenciaContaFavorecida = contaCorrenteDoFavorecido.DigitoVerificadorDaAgenciaConta,
                        InscricaoDoFavorecido = fornecedor.CnpjCpf.DesformataCnpjCpf(),
                        NomeDoFavorecido = fornecedor.Nome,
                        NumeroDoDocumentoDoPagador = $"{deposito.First().IdAutorizacao}/{deposito.First().ContaAPagar.IdFornecedor}",
                        DataDePagamento = dataDePagamento,
                        TipoDeMoeda = contaCorrente.Banco.Codigo == Constants.Constants.Bancos.Itau.Codigo ? "REA" : "BRL",
                        QuantidadeDeMoeda = 0.0000m,
                        ValorDoPagamento = deposito.Sum(i => i.ValorAutorizado),
                        CodigoDaFinalidade = 5,
                        CodigoDaFinalidadeComplementar = contaCorrente.Banco.Codigo == Constants.Constants.Bancos.Santander.Codigo ? contaCorrenteDoFavorecido.TipoDeConta == "Poupança" ? "PP" : "CC" : null,
                        AvisoAoFavorecido = 0
                    },
                    SegmentoB = new RemessaDePagamentosDTO.LoteDeDepositos.DepositoSegmentoB
                    {
                        CodigoDoBanco = contaCorrente.Banco.Codigo.ToInt(),
                        CodigoDoLote = codigoDoLote,
                        TipoDeRegistro = 3,
                        NumeroDoRegistro = ++codigoDoRegistro,
                        Segmento = "B",
                        TipoDeInscricaoDoFavorecido = fornecedor.Juridica ? 2 : 1,
                        InscricaoDoFavorecido = fornecedor.CnpjCpf.DesformataCnpjCpf(),
                        EnderecoDoFavorecido = fornecedor.Logradouro.Truncate(30),
                        NumeroDoLocal = fornecedor.Numero.ToInt(),
                        ComplementoDoEndereco = fornecedor.Complemento.Truncate(15),
                        Bairro = fornecedor.Bairro.Truncate(15),
                        NomeDaCidade = fornecedor.Municipio.Nome.Truncate(20),
                        Cep = fornecedor.Cep.ToInt(),
                        SiglaDoEstado = fornecedor.Municipio.Estado.Sigla,
                        Email = fornecedor.EmailNotificacaoPagamentos,
                        DataDeVencimento = deposito.Min(i => i.ContaAPagar.DataVencimento),
                        ValorDoDocumento = deposito.Sum(i => i.ContaAPagar.ValorPrincipal),
                        ValorDoAbatimento = 0m,
                        ValorDoDesconto = deposito.Sum(i => i.ContaAPagar.ValorDosDescontos),
                        ValorDaMora = deposito.Sum(i => i.ContaAPagar.ValorDosJurosProvisionados),
                        ValorDaMulta = deposito.Sum(i => i.ContaAPagar.ValorDaMulta),
                        CodigoDoDocumentoDoFavorecido = String.Empty,
                        AvisoAoFavorecido = 0
                    }
                };

                lote.Depositos.Add(depositoDeFornecedor);
            }

            // Lot trailer, record type 5. It counts two segments per supplier plus the lot header
            // and trailer, so 3 suppliers give 3 * 2 + 2 = 8. The lot total is the sum of the A
            // segment payment values, which the file total check relies on.
            lote.Rodape = new RemessaDePagamentosDTO.LoteDeDepositos.RodapeDeLote
            {
                CodigoDoBanco = contaCorrente.Banco.Codigo.ToInt(),
                CodigoDoLote = codigoDoLote,
                TipoDeRegistro = 5,
                QuantidadeDeRegistros = lote.Depositos.Count * 2 + 2,
                ValorDosPagamentos = lote.Depositos.Sum(d => d.SegmentoA.ValorDoPagamento)
            };

            return lote;
        }

        /// <summary>
        /// Builds a Pix lot that addresses each supplier by Pix key. Items are grouped per supplier
        /// as in the deposit lot, with one A and one B segment each and the authorized values
        /// summed. Each supplier must have a key, a key type and a Pix bank; if any is missing, it
        /// throws naming the supplier. The header rules match the deposit lot.
        /// </summary>
        private RemessaDePagamentosDTO.LoteDeTransferenciasPix criaLoteDeTransferenciasPixComChave(int codigoDoLote, int formaDePagamento, DateTime dataDePagamento, ContaCorrenteBO contaCorrente, IEnumerable<AutorizacaoDePagamentoBO.Item> itens)
        {
            // Same first-item payroll test and parameter read as in the deposit lot, with the
            // header filled the same way below.
            var ehSalario = itens.First().ContaAPagar.Origem == "Folha Pgto";
            var codigoCnabTipoDePagamentoSalarios = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("CODIGO_CNAB_TIPO_DE_PAGAMENTO_SALARIOS");
            var lote = new RemessaDePagamentosDTO.LoteDeTransferenciasPix
            {
                Cabecalho = new RemessaDePagamentosDTO.LoteDeTransferenciasPix.CabecalhoDeLote
                {
                    CodigoDoBanco = contaCorrente.Banco.Codigo.ToInt(),
                    CodigoDoLote = codigoDoLote,
                    TipoDeRegistro = 1,
                    TipoDeOperacao = "C",
                    TipoDePagamento = banco.Codigo == Constants.Constants.Bancos.BancoDoBrasil.Codigo
                                        ? 98
                                        : ehSalario ? codigoCnabTipoDePagamentoSalarios : 20,
                    FormaDePagamento = formaDePagamento,
                    VersaoDoLayout = banco.VersaoDoLayoutDoLoteDePagamentos,
                    TipoDeInscricaoDaEmpresa = contaCorrente.Empresa.IsJuridica ? 2 : 1,
                    InscricaoDaEmpresa = contaCorrente.Empresa.CnpjCpf.DesformataCnpjCpf(),
                    CodigoDoConvenio = contaCorrente.CodigoDoConvenioDePagamentos,
                    CodigoDaAgencia = contaCorrente.CodigoAgenciaSemDigitoVerificador,
                    DigitoVerificadorDaAgencia = contaCorrente.DigitoVerificadorDaAgencia,
                    NumeroDaContaCorrente = contaCorrente.NumeroContaSemDigitoVerificador,
                    DigitoVerificadorDaConta = contaCorrente.DigitoVerificadorDaConta,
                    DigitoVerificadorDaAgenciaConta = contaCorrente.DigitoVerificadorDaAgenciaConta,
                    NomeDaEmpresa = contaCorrente.Empresa.RazaoSocial.Truncate(30),
                    FinalidadeDoLote = String.Empty,
                    Historico = String.Empty,
                    EnderecoDaEmpresa = contaCorrente.Empresa.EnderecoDaSede.Logradouro.Truncate(30),
                    NumeroDoLocal = contaCorrente.Empresa.EnderecoDaSede.Numero.ToInt(),
                    ComplementoDoEndereco = contaCorrente.Empresa.EnderecoDaSede.Complemento.Truncate(15),
                    NomeDaCidade = contaCorrente.Empresa.EnderecoDaSede.Municipio.Nome.Truncate(20),
                    Cep = contaCorrente.Empresa.EnderecoDaSede.Cep.ToInt(),
                    SiglaDoEstado = contaCorrente.Empresa.EnderecoDaSede.Municipio.Estado.Sigla
                }
            };

            // One transfer per supplier id, in order of first appearance.
            var transferenciasPixDeFornecedores = itens.ToLookup(i => i.ContaAPagar.IdFornecedor);

            lote.Transferencias = new List<RemessaDePagamentosDTO.LoteDeTransferenciasPix.TransferenciaPix>();

            var codigoDoRegistro = 0;

            foreach (var transferencia in transferenciasPixDeFornecedores)
            {
                var fornecedor = transferencia.First().ContaAPagar.Fornecedor;

                // These checks run before the supplier's segments are built, so the first supplier
                // that fails stops the whole remittance.
                if (String.IsNullOrWhiteSpace(fornecedor.DadosPix.Chave)) throw new Exception("O fornecedor " + fornecedor.Nome + " não possui chave pix cadastrada!");
                if (String.IsNullOrWhiteSpace(fornecedor.DadosPix.TipoDeChave)) throw new Exception("Tipo de chave pix não informada para o fornecedor " + fornecedor.Nome + "!"); 
                if (fornecedor.DadosPix.IdBanco == null) throw new Exception("Banco para envio do pix não informado para o fornecedor " + fornecedor.Nome + "!");
                

                // The A segment uses clearing-house code 9 and transfer type "04". It takes the
                // favored bank from the supplier's Pix data rather than from a bank account, and
                // fills no agency or account. The stored key may hold several values separated by
                // ';', and only the first is used. For phone and CPF/CNPJ key types, that value
                // also goes through DesformataCnpjCpf; other types are sent as stored.
                // UidTransacao is a new GUID's 16 bytes in Base64, a 24-character string created
                // for each transfer.
                var transferenciaPixDeFornecedor = new RemessaDePagamentosDTO.LoteDeTransferenciasPix.TransferenciaPix
                {
                    SegmentoA = new RemessaDePagamentosDTO.LoteDeTransferenciasPix.TransferenciaPixSegmentoA
                    {
                        CodigoDoBanco = contaCorrente.Banco.Codigo.ToInt(),
                        CodigoDoLote = codigoDoLote,
                        TipoDeRegistro = 3,
                        NumeroDoRegistro = ++codigoDoRegistro,
                        Segmento = "A",
                        TipoDeMovimento = 0,
                        CodigoDaInstrucao = 0,
                        CodigoDaCamaraCentralizadora = 9,
                        CodigoDoBancoFavorecido = fornecedor.DadosPix.Banco.Codigo.ToInt(),
                        NomeDoFavorecido = fornecedor.Nome,
                        NumeroDoDocumentoDoPagador = $"{transferencia.First().IdAutorizacao}/{transferencia.First().ContaAPagar.IdFornecedor}",
                        DataDePagamento = dataDePagamento,
                        TipoDeMoeda = contaCorrente.Banco.Codigo == Constants.Constants.Bancos.Itau.Codigo ? "REA" : "BRL",
                        TipoDeTransferencia = "04",
                        ValorDoPagamento = transferencia.Sum(i => i.ValorAutorizado),
                        InscricaoDoFavorecido = fornecedor.CnpjCpf.DesformataCnpjCpf(),
                        CodigoDaFinalidade = 5,
                        CodigoDaFinalidadeComplementar = new string(' ', 2),
                        AvisoAoFavorecido = 0
                    },
                    SegmentoB = new RemessaDePagamentosDTO.LoteDeTransferenciasPix.TransferenciaPixSegmentoB
                    {
                        CodigoDoBanco = contaCorrente.Banco.Codigo.ToInt(),
                        CodigoDoLote = codigoDoLote,
                        TipoDeRegistro = 3,
                        NumeroDoRegistro = ++codigoDoRegistro,
                        Segmento = "B",
                        TipoDeChave = fornecedor.DadosPix.TipoDeChave,
                        TipoDeInscricaoDoFavorecido = fornecedor.Juridica ? 2 : 1,
                        InscricaoDoFavorecido = fornecedor.CnpjCpf.DesformataCnpjCpf(),
                        UidTransacao = Convert.ToBase64String(Guid.NewGuid().ToByteArray()),
                        InformacaoEntreUsuarios = null,
                        ChavePix = fornecedor.DadosPix.TipoDeChave == TipoDeChavePixVO.Tipo01Telefone.Codigo || fornecedor.DadosPix.TipoDeChave == TipoDeChavePixVO.Tipo03CpfCnpj.Codigo ? fornecedor.DadosPix.Chave.Split(';').First().DesformataCnpjCpf() : fornecedor.DadosPix.Chave.Split(';').First()
                    }
                };

                lote.Transferencias.Add(transferenciaPixDeFornecedor);
            }

            // The trailer counts two segments per supplier plus 2, so 4 transfers give 10 records.
            lote.Rodape = new RemessaDePagamentosDTO.LoteDeTransferenciasPix.RodapeDeLote
            {
                CodigoDoBanco = contaCorrente.Banco.Codigo.ToInt(),
                CodigoDoLote = codigoDoLote,
                TipoDeRegistro = 5,
                QuantidadeDeRegistros = (lote.Transferencias.Count * 2) + 2,
                ValorDosPagamentos = lote.Transferencias.Sum(d => d.SegmentoA.ValorDoPagamento)
            };

            return lote;
        }

        /// <summary>
        /// Builds a Pix lot that addresses each supplier by bank account data instead of a key.
        /// Grouping, numbering and header follow the keyed Pix lot. The receiving account is the
        /// supplier's first bank account, and a supplier without accounts throws. The Pix key
        /// fields are only filled for Santander; other banks get a blank key type and an empty key.
        /// </summary>
        private RemessaDePagamentosDTO.LoteDeTransferenciasPix criaLoteDeTransferenciasPixSemChave(int codigoDoLote, int formaDePagamento, DateTime dataDePagamento, ContaCorrenteBO contaCorrente, IEnumerable<AutorizacaoDePagamentoBO.Item> itens)
        {
            var ehSalario = itens.First().ContaAPagar.Origem == "Folha Pgto";
            var codigoCnabTipoDePagamentoSalarios = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("CODIGO_CNAB_TIPO_DE_PAGAMENTO_SALARIOS");
            var lote = new RemessaDePagamentosDTO.LoteDeTransferenciasPix
            {
                Cabecalho = new RemessaDePagamentosDTO.LoteDeTransferenciasPix.CabecalhoDeLote
                {
                    CodigoDoBanco = contaCorrente.Banco.Codigo.ToInt(),
                    CodigoDoLote = codigoDoLote,
                    TipoDeRegistro = 1,
                    TipoDeOperacao = "C",
                    TipoDePagamento = banco.Codigo == Constants.Constants.Bancos.BancoDoBrasil.Codigo
                                        ? 98
                                        : ehSalario ? codigoCnabTipoDePagamentoSalarios : 20,
                    FormaDePagamento = formaDePagamento,
                    VersaoDoLayout = banco.VersaoDoLayoutDoLoteDePagamentos,
                    TipoDeInscricaoDaEmpresa = contaCorrente.Empresa.IsJuridica ? 2 : 1,
                    InscricaoDaEmpresa = contaCorrente.Empresa.CnpjCpf.DesformataCnpjCpf(),
                    CodigoDoConvenio = contaCorrente.CodigoDoConvenioDePagamentos,
                    CodigoDaAgencia = contaCorrente.CodigoAgenciaSemDigitoVerificador,
                    DigitoVerificadorDaAgencia = contaCorrente.DigitoVerificadorDaAgencia,
                    NumeroDaContaCorrente = contaCorrente.NumeroContaSemDigitoVerificador,
                    DigitoVerificadorDaConta = contaCorrente.DigitoVerificadorDaConta,
                    DigitoVerificadorDaAgenciaConta = contaCorrente.DigitoVerificadorDaAgenciaConta,
                    NomeDaEmpresa = contaCorrente.Empresa.RazaoSocial.Truncate(30),
                    FinalidadeDoLote = String.Empty,
                    Historico = String.Empty,
                    EnderecoDaEmpresa = contaCorrente.Empresa.EnderecoDaSede.Logradouro.Truncate(30),
                    NumeroDoLocal = contaCorrente.Empresa.EnderecoDaSede.Numero.ToInt(),
                    ComplementoDoEndereco = contaCorrente.Empresa.EnderecoDaSede.Complemento.Truncate(15),
                    NomeDaCidade = contaCorrente.Empresa.EnderecoDaSede.Municipio.Nome.Truncate(20),
                    Cep = contaCorrente.Empresa.EnderecoDaSede.Cep.ToInt(),
                    SiglaDoEstado = contaCorrente.Empresa.EnderecoDaSede.Municipio.Estado.Sigla
                }
            };

            var transferenciasPixDeFornecedores = itens.ToLookup(i => i.ContaAPagar.IdFornecedor);

            lote.Transferencias = new List<RemessaDePagamentosDTO.LoteDeTransferenciasPix.TransferenciaPix>();

            var codigoDoRegistro = 0;

            // Local mapping used only for Santander, turning the receiver's account type into the
            // value sent in the key field. "Corrente" gives "01", "Salário" gives "02" and
            // "Poupança" gives "03". Any other text, including null, falls to the default "01".
            string chavePixSantander(ClienteFornecedorBO.ContaCorrente contaCorrenteFornecedor)
            {
                switch (contaCorrenteFornecedor.TipoDeConta)
                {
                    case "Corrente":
                        return "01";
                    case "Salário":
                        return "02";
                    case "Poupança":
                        return "03";
                    default:
                        return "01";
                }
            }

            // Each group yields one transfer whose value is the sum of that supplier's authorized
            // amounts.
            foreach (var transferencia in transferenciasPixDeFornecedores)
            {
                var fornecedor = transferencia.First().ContaAPagar.Fornecedor;

                if (fornecedor.ContasCorrentes == null || !fornecedor.ContasCorrentes.Any()) throw new Exception("O fornecedor " + fornecedor.Nome + " não possui conta corrente cadastrada!");
                
                // First registered account only, as in the deposit lot.
                var contaCorrenteDoFavorecido = fornecedor.ContasCorrentes.First();

                // The A segment fills the favored bank, agency, account and their digits from the
                // receiver's account, with clearing-house code 9. Its transfer type comes from
                // tipoDeTransferencia, so a savings account gives "03" and a salary account gives
                // "PG". In the B segment, Santander gets the bank-data key type and the
                // account-type code from chavePixSantander. Other banks get two spaces and an
                // empty key. Each transfer gets a fresh Base64 GUID as its transaction id.
                var transferenciaPixDeFornecedor = new RemessaDePagamentosDTO.LoteDeTransferenciasPix.TransferenciaPix
                {
                    SegmentoA = new RemessaDePagamentosDTO.LoteDeTransferenciasPix.TransferenciaPixSegmentoA
                    {
                        CodigoDoBanco = contaCorrente.Banco.Codigo.ToInt(),
                        CodigoDoLote = codigoDoLote,
                        TipoDeRegistro = 3,
                        NumeroDoRegistro = ++codigoDoRegistro,
                        Segmento = "A",
                        TipoDeMovimento = 0,
                        CodigoDaInstrucao = 0,
                        CodigoDaCamaraCentralizadora = 9,
                        CodigoDoBancoFavorecido = contaCorrenteDoFavorecido.Banco.Codigo.ToInt(),
                        CodigoDaAgenciaFavorecida = contaCorrenteDoFavorecido.CodigoAgenciaSemDigitoVerificador,
                        DigitoVerificadorDaAgenciaFavorecida = contaCorrenteDoFavorecido.DigitoVerificadorDaAgencia,
                        NumeroDaContaFavorecida = contaCorrenteDoFavorecido.NumeroContaSemDigitoVerificador,
                        DigitoVerificadorDaContaFavorecida = contaCorrenteDoFavorecido.DigitoVerificadorDaConta,
                        DigitoVerificadorDaAgenciaContaFavorecida = contaCorrenteDoFavorecido.DigitoVerificadorDaAgenciaConta,
                        InscricaoDoFavorecido = fornecedor.CnpjCpf.DesformataCnpjCpf(),
                        NomeDoFavorecido = fornecedor.Nome,
                        NumeroDoDocumentoDoPagador = $"{transferencia.First().IdAutorizacao}/{transferencia.First().ContaAPagar.IdFornecedor}",
                        DataDePagamento = dataDePagamento,
                        TipoDeMoeda = contaCorrente.Banco.Codigo == Constants.Constants.Bancos.Itau.Codigo ? "REA" : "BRL",
                        TipoDeTransferencia = tipoDeTransferencia(contaCorrenteDoFavorecido.TipoDeConta),
                        ValorDoPagamento = transferencia.Sum(i => i.ValorAutorizado),
                        CodigoDaFinalidade = 5,
                        CodigoDaFinalidadeComplementar = new string(' ', 2),
                        AvisoAoFavorecido = 0
                    },
                    SegmentoB = new RemessaDePagamentosDTO.LoteDeTransferenciasPix.TransferenciaPixSegmentoB
                    {
                        CodigoDoBanco = contaCorrente.Banco.Codigo.ToInt(),
                        CodigoDoLote = codigoDoLote,
                        TipoDeRegistro = 3,
                        NumeroDoRegistro = ++codigoDoRegistro,
                        Segmento = "B",
                        TipoDeChave = contaCorrente.Banco.Codigo == Constants.Constants.Bancos.Santander.Codigo ? TipoDeChavePixVO.Tipo05DadosBancarios.Codigo : new string(' ', 2),
                        TipoDeInscricaoDoFavorecido = fornecedor.Juridica ? 2 : 1,
                        InscricaoDoFavorecido = fornecedor.CnpjCpf.DesformataCnpjCpf(),
                        UidTransacao = Convert.ToBase64String(Guid.NewGuid().ToByteArray()),
                        InformacaoEntreUsuarios = null,
                        ChavePix = contaCorrente.Banco.Codigo == Constants.Constants.Bancos.Santander.Codigo ? chavePixSantander(contaCorrenteDoFavorecido) : String.Empty
                    }
                };

                lote.Transferencias.Add(transferenciaPixDeFornecedor);
            }

            // Itaú counts one record per transfer plus 2, while other banks count two per transfer
            // plus 2. With 4 transfers the count is 6 for Itaú and 10 for the rest. The lot holds
            // both segments for each transfer in either case.
            lote.Rodape = new RemessaDePagamentosDTO.LoteDeTransferenciasPix.RodapeDeLote
            {
                CodigoDoBanco = contaCorrente.Banco.Codigo.ToInt(),
                CodigoDoLote = codigoDoLote,
                TipoDeRegistro = 5,
                QuantidadeDeRegistros = contaCorrente.Banco.Codigo == Constants.Constants.Bancos.Itau.Codigo ? lote.Transferencias.Count + 2 : lote.Transferencias.Count * 2 + 2,
                ValorDosPagamentos = lote.Transferencias.Sum(d => d.SegmentoA.ValorDoPagamento)
            };

            return lote;
        }

        /// <summary>
        /// Builds a boleto lot with one J segment per item. Items are not grouped by supplier, so
        /// two bills of the same supplier become two records. Every item needs a barcode, otherwise
        /// it throws naming the bill id. The header follows the other lots, but its payment type
        /// has no payroll branch. Santander gets layout version 30 instead of the bank's lot
        /// version.
        /// </summary>
        private RemessaDePagamentosDTO.LoteDeTitulos criaLoteDeTitulosEmCobranca(int codigoDoLote, int formaDePagamento, DateTime dataDePagamento, ContaCorrenteBO contaCorrente, IEnumerable<AutorizacaoDePagamentoBO.Item> itens)
        {
            var lote = new RemessaDePagamentosDTO.LoteDeTitulos
            {
                Cabecalho = new RemessaDePagamentosDTO.LoteDeTitulos.CabecalhoDeLote
                {
                    CodigoDoBanco = contaCorrente.Banco.Codigo.ToInt(),
                    CodigoDoLote = codigoDoLote,
                    TipoDeRegistro = 1,
                    TipoDeOperacao = "C",
                    TipoDePagamento = banco.Codigo == Constants.Constants.Bancos.BancoDoBrasil.Codigo
                                        ? 98
                                        : 20,
                    FormaDePagamento = formaDePagamento,
                    VersaoDoLayout = banco.Codigo == Constants.Constants.Bancos.Santander.Codigo ? 30 : banco.VersaoDoLayoutDoLoteDePagamentos,
                    TipoDeInscricaoDaEmpresa = contaCorrente.Empresa.IsJuridica ? 2 : 1,
                    InscricaoDaEmpresa = contaCorrente.Empresa.CnpjCpf.DesformataCnpjCpf(),
                    CodigoDoConvenio = contaCorrente.CodigoDoConvenioDePagamentos,
                    CodigoDaAgencia = contaCorrente.CodigoAgenciaSemDigitoVerificador,
                    DigitoVerificadorDaAgencia = contaCorrente.DigitoVerificadorDaAgencia,
                    NumeroDaContaCorrente = contaCorrente.NumeroContaSemDigitoVerificador,
                    DigitoVerificadorDaConta = contaCorrente.DigitoVerificadorDaConta,
                    DigitoVerificadorDaAgenciaConta = contaCorrente.DigitoVerificadorDaAgenciaConta,
                    NomeDaEmpresa = contaCorrente.Empresa.RazaoSocial.Truncate(30),
                    FinalidadeDoLote = String.Empty,
                    Historico = String.Empty,
                    EnderecoDaEmpresa = contaCorrente.Empresa.EnderecoDaSede.Logradouro.Truncate(30),
                    NumeroDoLocal = contaCorrente.Empresa.EnderecoDaSede.Numero.ToInt(),
                    ComplementoDoEndereco = contaCorrente.Empresa.EnderecoDaSede.Complemento.Truncate(15),
                    NomeDaCidade = contaCorrente.Empresa.EnderecoDaSede.Municipio.Nome.Truncate(20),
                    Cep = contaCorrente.Empresa.EnderecoDaSede.Cep.ToInt(),
                    SiglaDoEstado = contaCorrente.Empresa.EnderecoDaSede.Municipio.Estado.Sigla
                }
            };

            // Record number inside this lot, incremented once per item.
            var codigoDoRegistro = 0;

            lote.TitulosEmCobranca = new List<RemessaDePagamentosDTO.LoteDeTitulos.TituloEmCobranca>();

            foreach (var item in itens)
            {
                // A single bill without a barcode aborts the whole remittance, not just its own
                // record.
                if (String.IsNullOrEmpty(item.ContaAPagar.CodigoDeBarras))
                    throw new Exception($"Título {item.ContaAPagar.Id} sem código de barras!");

                codigoDoRegistro++;

                // The nominal and paid values both equal the authorized amount, with discounts and
                // additions set to zero. Any difference from the bill's original value is
                // therefore not shown in the record. SeuNumero joins the authorization and bill
                // ids, for example "42/1001". The supplier's CNPJ/CPF is copied as stored, whereas
                // the deposit and Pix segments pass it through DesformataCnpjCpf. The currency
                // code is 9, and no final beneficiary is sent.
                var tituloEmCobranca = new RemessaDePagamentosDTO.LoteDeTitulos.TituloEmCobranca
                {
                    CodigoDoBanco = contaCorrente.Banco.Codigo.ToInt(),
                    CodigoDoLote = codigoDoLote,
                    TipoDeRegistro = 3,
                    NumeroDoRegistro = codigoDoRegistro,
                    Segmento = "J",
                    TipoDeMovimento = 0,
                    CodigoDaInstrucao = 0,
                    NomeDoFavorecido = item.ContaAPagar.Fornecedor.Nome,
                    DataDeVencimento = item.ContaAPagar.DataVencimento,
                    ValorNominalDoTitulo = item.ValorAutorizado,
                    ValorDosDescontos = 0m,
                    ValorDosAcrescimos = 0m,
                    DataDePagamento = dataDePagamento,
                    ValorDoPagamento = item.ValorAutorizado,
                    SeuNumero = $"{item.IdAutorizacao}/{item.IdContaAPagar}",
                    CodigoDeBarras = item.ContaAPagar.CodigoDeBarras,
                    CodigoDaMoeda = 9,
                    TipoDeInscricaoDoFavorecido = item.ContaAPagar.Fornecedor.IsPessoaJuridica ? "2" : "1",
                    InscricaoDoFavorecido = item.ContaAPagar.Fornecedor.CnpjCpf,
                    TipoDeInscricaoDoBeneficiarioFinal = "0",
                    InscricaoDoBeneficiarioFinal = null,
                    NomeDoBeneficiarioFinal = null
                };

                lote.TitulosEmCobranca.Add(tituloEmCobranca);
            }

            // Banco do Brasil, Itaú and Santander count two records per bill plus 2, and other
            // banks count one per bill plus 2. Three bills give 8 for those three banks and 5 for
            // the rest. The lot total sums the payment values and feeds the file total check.
            lote.Rodape = new RemessaDePagamentosDTO.LoteDeTitulos.RodapeDeLote
            {
                CodigoDoBanco = contaCorrente.Banco.Codigo.ToInt(),
                CodigoDoLote = codigoDoLote,
                TipoDeRegistro = 5,
                QuantidadeDeRegistros = contaCorrente.Banco.Codigo == Constants.Constants.Bancos.BancoDoBrasil.Codigo || contaCorrente.Banco.Codigo == Constants.Constants.Bancos.Itau.Codigo || contaCorrente.Banco.Codigo == Constants.Constants.Bancos.Santander.Codigo ? lote.TitulosEmCobranca.Count * 2 + 2 :
                                                                                                                                                                                                       lote.TitulosEmCobranca.Count + 2,
                ValorDosPagamentos = lote.TitulosEmCobranca.Sum(d => d.ValorDoPagamento)
            };

            return lote;
        }

        /// <summary>
        /// Maps the receiver's account type to the transfer type of the account-data Pix A segment.
        /// Blank, "Corrente" and any unknown text give "01", "Poupança" gives "03" and "Salário"
        /// gives "PG". The salary case differs from chavePixSantander, which gives "02" for the
        /// same type.
        /// </summary>
        private string tipoDeTransferencia(string tipoDeContaCorrenteDeFornecedor)
        {
            // Null or whitespace is handled first, so the comparisons below never see a missing
            // type; it yields the same "01" as the default.
            if (string.IsNullOrWhiteSpace(tipoDeContaCorrenteDeFornecedor))
                return "01";
            else if (tipoDeContaCorrenteDeFornecedor == "Corrente")
                return "01";
            else if (tipoDeContaCorrenteDeFornecedor == "Poupança")
                return "03";
            else if (tipoDeContaCorrenteDeFornecedor == "Salário")
                return "PG";
            else
                return "01";
        }
    }
}
