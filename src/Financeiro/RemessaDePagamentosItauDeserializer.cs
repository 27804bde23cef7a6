/*
 * Turns a bank payment remittance file into a structured DTO by cutting fixed-width fields out of
 * each line at set offsets; the file arrives already split into a header line, batches of detail
 * lines and a footer line. The public entry point stores the input in a field and then calls one
 * private reader per part in a fixed order: file header, the own-bank deposit batch, the TED
 * batch, every Pix batch, every bill-payment batch and the file footer. Each batch reader picks
 * batches by their payment-form code and uses local functions for the batch header, the detail
 * lines and the batch footer. Any parse failure surfaces as a plain Exception whose message names
 * the part that failed.
 */
namespace Domain.Financeiro
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Constants.VO;

    using DataTransfer.DTO;

    using Infra.TypeExtension;

    /// <summary>
    /// Keeps the file being read in a field between calls, so one instance reads one file at a
    /// time; a second Deserializa call replaces the input for every reader.
    /// </summary>
    public class RemessaDePagamentosItauDeserializer
    {
        /// <summary>
        /// Set at the start of Deserializa and read by every private reader, which dereference it
        /// and its Cabecalho, Lotes and Rodape directly without null checks.
        /// </summary>
        private ArquivoDePagamentosSerializadoDTO arquivo;

        /// <summary>
        /// Returns a new DTO on each call. The deposit and TED batch properties are null when the
        /// file has no batch of that payment form, while the Pix and bill lists are empty rather
        /// than null when none match.
        /// </summary>
        public RemessaDePagamentosDTO Deserializa(ArquivoDePagamentosSerializadoDTO arquivo)
        {
            // Must be assigned before the initializer below runs, because every reader takes its
            // input from this field rather than from a parameter.
            this.arquivo = arquivo;

            // Members are evaluated in the order written, so a malformed header throws before any
            // batch is read, and an error in any part discards the whole result.
            return new RemessaDePagamentosDTO
            {
                Cabecalho = this.deserializaCabecalhoDoArquivo(),
                LoteDeDepositosProprioBanco = this.deserializaLoteDeDepositos(FormaDePagamentoRemessaBancariaVO.CreditoEmContaCorrenteProprioBanco.Codigo),
                LoteDeTed = this.deserializaLoteDeDepositos(FormaDePagamentoRemessaBancariaVO.TedOutroTitular.Codigo),
                LotesDePix = this.deserializaLotesDeTransferenciasPix(),
                LotesDeTitulos = this.deserializaLotesDeTitulos(),
                Rodape = this.deserializaRodapeDoArquivo()
            };
        }

        /// <summary>
        /// Reads the file header by zero-based offsets, so Substring(0, 3) is the first three
        /// characters. Ranges such as 8 to 13 and 32 to 51 are not read. The line must be at least
        /// 157 characters long, because the last field starts at 143 and spans 14; a shorter line
        /// makes Substring throw, and the catch turns that into the header error.
        /// </summary>
        private RemessaDePagamentosDTO.CabecalhoDeArquivo deserializaCabecalhoDoArquivo()
        {
            try
            {
                // The generation timestamp is parsed as day, month, year, hour, minute and second
                // with no separators. When ToDateTime yields null, today's date at midnight is
                // used instead, so an unreadable timestamp does not stop the parse.
                return new RemessaDePagamentosDTO.CabecalhoDeArquivo
                {
                    CodigoDoBanco = this.arquivo.Cabecalho.Substring(0, 3).ToInt(),
                    CodigoDoLote = this.arquivo.Cabecalho.Substring(3, 4).ToInt(),
                    TipoDeRegistro = this.arquivo.Cabecalho.Substring(7, 1).ToInt(),
                    VersaoDoLayout = this.arquivo.Cabecalho.Substring(14, 3).ToInt(),
                    TipoDeInscricaoDaEmpresa = this.arquivo.Cabecalho.Substring(17, 1).ToInt(),
                    InscricaoDaEmpresa = this.arquivo.Cabecalho.Substring(18, 14),
                    CodigoDaAgencia = this.arquivo.Cabecalho.Substring(52, 5).ToInt(),
                    NumeroDaContaCorrente = this.arquivo.Cabecalho.Substring(58, 12).ToInt(),
                    DigitoVerificadorDaConta = this.arquivo.Cabecalho.Substring(71, 1),
                    NomeDaEmpresa = this.arquivo.Cabecalho.Substring(72, 30),
                    NomeDoBanco = this.arquivo.Cabecalho.Substring(102, 30),
                    CodigoRemessaRetorno = this.arquivo.Cabecalho.Substring(142, 1).ToInt(),
                    DataEHoraDaGeracao = this.arquivo.Cabecalho.Substring(143, 14).ToDateTime("ddMMyyyyHHmmss") ?? DateTime.Today
                };
            }
            catch (Exception e)
            {
                // Only the message of the caught exception is kept. Its type and stack trace are
                // not passed on, so callers see a plain Exception prefixed with the part that
                // failed.
                throw new Exception("Falha ao carregar o header do arquivo: " + e.Message + "!");
            }
        }

        /// <summary>
        /// Builds the batch for a single payment-form code. Both own-bank credits and TED go
        /// through here, since they share one detail layout.
        /// </summary>
        private RemessaDePagamentosDTO.LoteDeDepositos deserializaLoteDeDepositos(int formaDePagamento)
        {
            // Only the first batch with the requested form is read, and any later batch with the
            // same form is ignored. The FormaDePagamento compared here comes from the serialized
            // batch, not from parsing its header.
            var loteDeDepositos = this.arquivo.Lotes.FirstOrDefault(l => l.FormaDePagamento == formaDePagamento);

            // A missing batch yields null rather than an empty batch, so consumers of
            // LoteDeDepositosProprioBanco and LoteDeTed must handle null.
            if (loteDeDepositos == null)
                return null;

            // Header, details and footer are parsed in that order, and an exception from any of
            // them propagates out of Deserializa.
            return new RemessaDePagamentosDTO.LoteDeDepositos
            {
                Cabecalho = deserializaCabecalho(loteDeDepositos),
                Depositos = deserializaDepositos(loteDeDepositos),
                Rodape = deserializaRodape(loteDeDepositos),
            };

            // Batch header layout shared by all three batch kinds in this class: payment type at 9
            // to 10, payment form at 11 to 12 and layout version at 13 to 15. Ocorrencias at
            // offset 230 with length 10 requires each header line to be at least 240 characters.
            RemessaDePagamentosDTO.LoteDeDepositos.CabecalhoDeLote deserializaCabecalho(ArquivoDePagamentosSerializadoDTO.Lote lote)
            {
                try
                {
                    return new RemessaDePagamentosDTO.LoteDeDepositos.CabecalhoDeLote
                    {
                        CodigoDoBanco = lote.Cabecalho.Substring(0, 3).ToInt(),
                        CodigoDoLote = lote.Cabecalho.Substring(3, 4).ToInt(),
                        TipoDeRegistro = lote.Cabecalho.Substring(7, 1).ToInt(),
                        TipoDeOperacao = lote.Cabecalho.Substring(8, 1),
                        TipoDePagamento = lote.Cabecalho.Substring(9, 2).ToInt(),
                        FormaDePagamento = lote.Cabecalho.Substring(11, 2).ToInt(),
                        VersaoDoLayout = lote.Cabecalho.Substring(13, 3).ToInt(),
                        TipoDeInscricaoDaEmpresa = lote.Cabecalho.Substring(17, 1).ToInt(),
                        InscricaoDaEmpresa = lote.Cabecalho.Substring(18, 14),
                        CodigoDaAgencia = lote.Cabecalho.Substring(52, 5).ToInt(),
                        NumeroDaContaCorrente = lote.Cabecalho.Substring(58, 12).ToInt(),
                        DigitoVerificadorDaConta = lote.Cabecalho.Substring(71, 1),
                        NomeDaEmpresa = lote.Cabecalho.Substring(72, 30),
                        FinalidadeDoLote = lote.Cabecalho.Substring(102, 30),
                        Historico = lote.Cabecalho.Substring(132, 10),
                        Ocorrencias = lote.Cabecalho.Substring(230, 10)
                    };
                }
                catch (Exception e)
                {
                    throw new Exception("Falha ao carregar o header do arquivo: " + e.Message + "!");
                }
            }

            // Maps every detail line to one deposit that holds only segment A; no segment B is
            // read for this layout. The segment letter at offset 13 is stored but not checked.
            List<RemessaDePagamentosDTO.LoteDeDepositos.Deposito> deserializaDepositos(ArquivoDePagamentosSerializadoDTO.Lote lote)
            {
                try
                {
                    var depositos = new List<RemessaDePagamentosDTO.LoteDeDepositos.Deposito>();

                    foreach (var detalhe in lote.Detalhes)
                    {
                        // Amounts carry two implied decimals: the 15-digit field 000000000012345
                        // converts to 12345 and is divided by 100 to give 123.45. Both dates fall
                        // back to today when ToDateTime yields null, and a line shorter than 240
                        // characters fails on Ocorrencias.
                        var deposito = new RemessaDePagamentosDTO.LoteDeDepositos.Deposito
                        {
                            SegmentoA = new RemessaDePagamentosDTO.LoteDeDepositos.DepositoSegmentoA
                            {
                                CodigoDoBanco = detalhe.Substring(0, 3).ToInt(),
                                CodigoDoLote = detalhe.Substring(3, 4).ToInt(),
                                TipoDeRegistro = detalhe.Substring(7, 1).ToInt(),
                                NumeroDoRegistro = detalhe.Substring(8, 5).ToInt(),
                                Segmento = detalhe.Substring(13, 1),
                                TipoDeMovimento = detalhe.Substring(14, 3).ToInt(),
                                CodigoDaCamaraCentralizadora = detalhe.Substring(17, 3).ToInt(),
                                CodigoDoBancoFavorecido = detalhe.Substring(20, 3).ToInt(),
                                NomeDoFavorecido = detalhe.Substring(43, 30),
                                NumeroDoDocumentoDoPagador = detalhe.Substring(73, 20),
                                DataDePagamento = detalhe.Substring(93, 8).ToDateTime("ddMMyyyy") ?? DateTime.Today,
                                TipoDeMoeda = detalhe.Substring(101, 3),
                                ValorDoPagamento = detalhe.Substring(119, 15).ToDecimal() / 100,
                                NossoNumero = detalhe.Substring(134, 15),
                                DataEfetiva = detalhe.Substring(154, 8).ToDateTime("ddMMyyyy") ?? DateTime.Today,
                                ValorEfetivo = detalhe.Substring(162, 15).ToDecimal() / 100,
                                NumeroDoDocumentoNoRetorno = detalhe.Substring(197, 6).ToInt(),
                                InscricaoDoFavorecido = detalhe.Substring(203, 14),
                                Ocorrencias = detalhe.Substring(230, 10)
                            }
                        };

                        depositos.Add(deposito);
                    }

                    return depositos;
                }
                catch (Exception e)
                {
                    // The message does not include the index of the failing line, so in a batch
                    // with many details it does not say which one failed.
                    throw new Exception("Falha ao carregar depósito: " + e.Message + "!");
                }
            }

            // Reads the batch footer: a six-digit record count at 17 and an 18-digit total at 23
            // divided by 100 for cents, so 000000000000150000 becomes 1500.00. Neither value is
            // compared with the parsed details.
            RemessaDePagamentosDTO.LoteDeDepositos.RodapeDeLote deserializaRodape(ArquivoDePagamentosSerializadoDTO.Lote lote)
            {
                try
                {
                    return new RemessaDePagamentosDTO.LoteDeDepositos.RodapeDeLote
                    {
                        CodigoDoBanco = lote.Rodape.Substring(0, 3).ToInt(),
                        CodigoDoLote = lote.Rodape.Substring(3, 4).ToInt(),
                        TipoDeRegistro = lote.Rodape.Substring(7, 1).ToInt(),
                        QuantidadeDeRegistros = lote.Rodape.Substring(17, 6).ToInt(),
                        ValorDosPagamentos = lote.Rodape.Substring(23, 18).ToDecimal() / 100,
                        Ocorrencias = lote.Rodape.Substring(230, 10)
                    };
                }
                catch (Exception e)
                {
                    throw new Exception("Falha ao carregar o trailer do lote: " + e.Message + "!");
                }
            }
        }

        /// <summary>
        /// Unlike the deposit batches, every batch with the Pix transfer form is read, in the order
        /// it appears in Lotes. An empty list is returned when none match.
        /// </summary>
        private List<RemessaDePagamentosDTO.LoteDeTransferenciasPix> deserializaLotesDeTransferenciasPix()
        {
            var lotesDeTransferencias = new List<RemessaDePagamentosDTO.LoteDeTransferenciasPix>();

            // ToList takes a snapshot of the matching batches before the loop starts.
            foreach (var lote in this.arquivo.Lotes.Where(l => l.FormaDePagamento == FormaDePagamentoRemessaBancariaVO.PixTransferencia.Codigo).ToList())
            {
                var loteDeTransferencias = new RemessaDePagamentosDTO.LoteDeTransferenciasPix
                {
                    Cabecalho = deserializaCabecalho(lote),
                    Transferencias = deserializaTransferencias(lote),
                    Rodape = deserializaRodape(lote),
                };

                lotesDeTransferencias.Add(loteDeTransferencias);
            }

            return lotesDeTransferencias;

            // Uses the same field offsets as the deposit batch header, so the line must also be at
            // least 240 characters long.
            RemessaDePagamentosDTO.LoteDeTransferenciasPix.CabecalhoDeLote deserializaCabecalho(ArquivoDePagamentosSerializadoDTO.Lote lote)
            {
                try
                {
                    return new RemessaDePagamentosDTO.LoteDeTransferenciasPix.CabecalhoDeLote
                    {
                        CodigoDoBanco = lote.Cabecalho.Substring(0, 3).ToInt(),
                        CodigoDoLote = lote.Cabecalho.Substring(3, 4).ToInt(),
                        TipoDeRegistro = lote.Cabecalho.Substring(7, 1).ToInt(),
                        TipoDeOperacao = lote.Cabecalho.Substring(8, 1),
                        TipoDePagamento = lote.Cabecalho.Substring(9, 2).ToInt(),
                        FormaDePagamento = lote.Cabecalho.Substring(11, 2).ToInt(),
                        VersaoDoLayout = lote.Cabecalho.Substring(13, 3).ToInt(),
                        TipoDeInscricaoDaEmpresa = lote.Cabecalho.Substring(17, 1).ToInt(),
                        InscricaoDaEmpresa = lote.Cabecalho.Substring(18, 14),
                        CodigoDaAgencia = lote.Cabecalho.Substring(52, 5).ToInt(),
                        NumeroDaContaCorrente = lote.Cabecalho.Substring(58, 12).ToInt(),
                        DigitoVerificadorDaConta = lote.Cabecalho.Substring(71, 1),
                        NomeDaEmpresa = lote.Cabecalho.Substring(72, 30),
                        FinalidadeDoLote = lote.Cabecalho.Substring(102, 30),
                        Historico = lote.Cabecalho.Substring(132, 10),
                        Ocorrencias = lote.Cabecalho.Substring(230, 10)
                    };
                }
                catch (Exception e)
                {
                    throw new Exception("Falha ao carregar o header do arquivo: " + e.Message + "!");
                }
            }

            // Pairs detail lines by position: the first line of each pair is parsed as segment A
            // and the second as segment B, and a transfer is added only once its B line has been
            // read. For example, four lines give two transfers, while three lines give one,
            // because the trailing A line is dropped. The segment letter is read but is never used
            // to decide the pairing.
            List<RemessaDePagamentosDTO.LoteDeTransferenciasPix.TransferenciaPix> deserializaTransferencias(ArquivoDePagamentosSerializadoDTO.Lote lote)
            {
                try
                {
                    var pixTransferencias = new List<RemessaDePagamentosDTO.LoteDeTransferenciasPix.TransferenciaPix>();

                    // Carries the transfer started by an A line over to the next iteration, so
                    // that the following B line can complete it.
                    RemessaDePagamentosDTO.LoteDeTransferenciasPix.TransferenciaPix novoPix = null;
                    // Toggles between A and B on every line. It starts at A, so the first line of
                    // a batch always opens a transfer.
                    var detalheEsperado = "A";

                    foreach (var detalhe in lote.Detalhes)
                    {
                        if (detalheEsperado == "A")
                        {
                            // Flipped before the line is parsed. A Substring failure on this line
                            // still ends the whole batch through the catch.
                            detalheEsperado = "B";
                            novoPix = new RemessaDePagamentosDTO.LoteDeTransferenciasPix.TransferenciaPix
                            {
                                SegmentoA = new RemessaDePagamentosDTO.LoteDeTransferenciasPix.TransferenciaPixSegmentoA
                                {
                                    CodigoDoBanco = detalhe.Substring(0, 3).ToInt(),
                                    CodigoDoLote = detalhe.Substring(3, 4).ToInt(),
                                    TipoDeRegistro = detalhe.Substring(7, 1).ToInt(),
                                    NumeroDoRegistro = detalhe.Substring(8, 5).ToInt(),
                                    Segmento = detalhe.Substring(13, 1),
                                    TipoDeMovimento = detalhe.Substring(14, 3).ToInt(),
                                    CodigoDaCamaraCentralizadora = detalhe.Substring(17, 3).ToInt(),
                                    CodigoDoBancoFavorecido = detalhe.Substring(20, 3).ToInt(),
                                    NomeDoFavorecido = detalhe.Substring(43, 30),
                                    NumeroDoDocumentoDoPagador = detalhe.Substring(73, 20),
                                    DataDePagamento = detalhe.Substring(93, 8).ToDateTime("ddMMyyyy") ?? DateTime.Today,
                                    TipoDeMoeda = detalhe.Substring(101, 3),
                                    ValorDoPagamento = detalhe.Substring(119, 15).ToDecimal() / 100,
                                    NossoNumero = detalhe.Substring(134, 15),
                                    DataEfetiva = detalhe.Substring(154, 8).ToDateTime("ddMMyyyy") ?? DateTime.Today,
                                    ValorEfetivo = detalhe.Substring(162, 15).ToDecimal() / 100,
                                    NumeroDoDocumentoNoRetorno = detalhe.Substring(197, 6).ToInt(),
                                    InscricaoDoFavorecido = detalhe.Substring(203, 14),
                                    Ocorrencias = detalhe.Substring(230, 10)
                                }
                            };
                        }
                        else
                        {
                            detalheEsperado = "A";

                            // Segment B carries the Pix key type at 14 to 15, the payee's
                            // registration at 18 to 31 and a 100-character key starting at 127, so
                            // a B line must be at least 227 characters long. The range 32 to 126
                            // is not read.
                            novoPix.SegmentoB = new RemessaDePagamentosDTO.LoteDeTransferenciasPix.TransferenciaPixSegmentoB
                            {
                                CodigoDoBanco = detalhe.Substring(0, 3).ToInt(),
                                CodigoDoLote = detalhe.Substring(3, 4).ToInt(),
                                TipoDeRegistro = detalhe.Substring(7, 1).ToInt(),
                                NumeroDoRegistro = detalhe.Substring(8, 5).ToInt(),
                                Segmento = detalhe.Substring(13, 1),
                                TipoDeChave = detalhe.Substring(14, 2),
                                TipoDeInscricaoDoFavorecido = detalhe.Substring(17, 1).ToInt(),
                                InscricaoDoFavorecido = detalhe.Substring(18, 14),
                                ChavePix = detalhe.Substring(127, 100),
                            };

                            // Adding here, after the B line, means the list only ever holds
                            // transfers with both segments set.
                            pixTransferencias.Add(novoPix);
                        }

                    }

                    // A batch with no detail lines returns an empty list, not null.
                    return pixTransferencias;
                }
                catch (Exception e)
                {
                    throw new Exception("Falha ao carregar transferências Pix: " + e.Message + "!");
                }
            }

            // Same layout as the deposit batch footer: record count at 17 and total at 23, divided
            // by 100.
            RemessaDePagamentosDTO.LoteDeTransferenciasPix.RodapeDeLote deserializaRodape(ArquivoDePagamentosSerializadoDTO.Lote lote)
            {
                try
                {
                    return new RemessaDePagamentosDTO.LoteDeTransferenciasPix.RodapeDeLote
                    {
                        CodigoDoBanco = lote.Rodape.Substring(0, 3).ToInt(),
                        CodigoDoLote = lote.Rodape.Substring(3, 4).ToInt(),
                        TipoDeRegistro = lote.Rodape.Substring(7, 1).ToInt(),
                        QuantidadeDeRegistros = lote.Rodape.Substring(17, 6).ToInt(),
                        ValorDosPagamentos = lote.Rodape.Substring(23, 18).ToDecimal() / 100,
                        Ocorrencias = lote.Rodape.Substring(230, 10)
                    };
                }
                catch (Exception e)
                {
                    throw new Exception("Falha ao carregar o trailer do lote: " + e.Message + "!");
                }
            }
        }

        /// <summary>
        /// Collects every batch whose form is either own-bank bills or other-bank bills. Both are
        /// parsed with the same layout and kept in one list, in file order.
        /// </summary>
        private List<RemessaDePagamentosDTO.LoteDeTitulos> deserializaLotesDeTitulos()
        {
            var lotes = new List<RemessaDePagamentosDTO.LoteDeTitulos>();

            foreach (var lote in this.arquivo.Lotes.Where(l => l.FormaDePagamento == FormaDePagamentoRemessaBancariaVO.TitulosProprioBanco.Codigo ||
                                                                l.FormaDePagamento == FormaDePagamentoRemessaBancariaVO.TitulosOutrosBancos.Codigo).ToList())
            {
                var novoLote = new RemessaDePagamentosDTO.LoteDeTitulos
                {
                    Cabecalho = desserializaCabecalho(lote),
                    TitulosEmCobranca = desserializaTitulos(lote),
                    Rodape = desserializaRodape(lote),
                };

                lotes.Add(novoLote);
            }

            return lotes;

            // Uses the same header offsets as the other batch kinds, so it also needs lines of at
            // least 240 characters.
            RemessaDePagamentosDTO.LoteDeTitulos.CabecalhoDeLote desserializaCabecalho(ArquivoDePagamentosSerializadoDTO.Lote lote)
            {
                try
                {
                    return new RemessaDePagamentosDTO.LoteDeTitulos.CabecalhoDeLote
                    {
                        CodigoDoBanco = lote.Cabecalho.Substring(0, 3).ToInt(),
                        CodigoDoLote = lote.Cabecalho.Substring(3, 4).ToInt(),
                        TipoDeRegistro = lote.Cabecalho.Substring(7, 1).ToInt(),
                        TipoDeOperacao = lote.Cabecalho.Substring(8, 1),
                        TipoDePagamento = lote.Cabecalho.Substring(9, 2).ToInt(),
                        FormaDePagamento = lote.Cabecalho.Substring(11, 2).ToInt(),
                        VersaoDoLayout = lote.Cabecalho.Substring(13, 3).ToInt(),
                        TipoDeInscricaoDaEmpresa = lote.Cabecalho.Substring(17, 1).ToInt(),
                        InscricaoDaEmpresa = lote.Cabecalho.Substring(18, 14),
                        CodigoDaAgencia = lote.Cabecalho.Substring(52, 5).ToInt(),
                        NumeroDaContaCorrente = lote.Cabecalho.Substring(58, 12).ToInt(),
                        DigitoVerificadorDaConta = lote.Cabecalho.Substring(71, 1),
                        NomeDaEmpresa = lote.Cabecalho.Substring(72, 30),
                        FinalidadeDoLote = lote.Cabecalho.Substring(102, 30),
                        Historico = lote.Cabecalho.Substring(132, 10),
                        Ocorrencias = lote.Cabecalho.Substring(230, 10)
                    };
                }
                catch (Exception e)
                {
                    throw new Exception("Falha ao carregar o header do arquivo: " + e.Message + "!");
                }
            }

            // Each detail line becomes one bill. The 44-character bar code at 17 is kept as text,
            // so its leading zeros survive.
            List<RemessaDePagamentosDTO.LoteDeTitulos.TituloEmCobranca> desserializaTitulos(ArquivoDePagamentosSerializadoDTO.Lote lote)
            {
                try
                {
                    var titulos = new List<RemessaDePagamentosDTO.LoteDeTitulos.TituloEmCobranca>();

                    foreach (var detalhe in lote.Detalhes)
                    {
                        // Nominal value, discounts, surcharges and payment amount are each 15
                        // digits with two implied decimals, so 000000000010000 becomes 100.00. Due
                        // date and payment date fall back to today when ToDateTime yields null.
                        var titulo = new RemessaDePagamentosDTO.LoteDeTitulos.TituloEmCobranca
                        {
                            CodigoDoBanco = detalhe.Substring(0, 3).ToInt(),
                            CodigoDoLote = detalhe.Substring(3, 4).ToInt(),
                            TipoDeRegistro = detalhe.Substring(7, 1).ToInt(),
                            NumeroDoRegistro = detalhe.Substring(8, 5).ToInt(),
                            Segmento = detalhe.Substring(13, 1),
                            TipoDeMovimento = detalhe.Substring(14, 3).ToInt(),
                            CodigoDeBarras = detalhe.Substring(17, 44),
                            NomeDoFavorecido = detalhe.Substring(61, 30),
                            DataDeVencimento = detalhe.Substring(91, 8).ToDateTime("ddMMyyyy") ?? DateTime.Today,
                            ValorNominalDoTitulo = detalhe.Substring(99, 15).ToDecimal() / 100,
                            ValorDosDescontos = detalhe.Substring(114, 15).ToDecimal() / 100,
                            ValorDosAcrescimos = detalhe.Substring(129, 15).ToDecimal() / 100,
                            DataDePagamento = detalhe.Substring(144, 8).ToDateTime("ddMMyyyy") ?? DateTime.Today,
                            ValorDoPagamento = detalhe.Substring(152, 15).ToDecimal() / 100,
                            SeuNumero = detalhe.Substring(182, 20),
                            NossoNumero = detalhe.Substring(215, 15),
                            Ocorrencias = detalhe.Substring(230, 10)
                        };

                        titulos.Add(titulo);
                    }

                    return titulos;
                }
                catch (Exception e)
                {
                    throw new Exception("Falha ao carregar título: " + e.Message + "!");
                }
            }

            // Footer with the same offsets as the other batch footers; it needs at least 240
            // characters because of Ocorrencias.
            RemessaDePagamentosDTO.LoteDeTitulos.RodapeDeLote desserializaRodape(ArquivoDePagamentosSerializadoDTO.Lote lote)
            {
                try
                {
                    return new RemessaDePagamentosDTO.LoteDeTitulos.RodapeDeLote
                    {
                        CodigoDoBanco = lote.Rodape.Substring(0, 3).ToInt(),
                        CodigoDoLote = lote.Rodape.Substring(3, 4).ToInt(),
                        TipoDeRegistro = lote.Rodape.Substring(7, 1).ToInt(),
                        QuantidadeDeRegistros = lote.Rodape.Substring(17, 6).ToInt(),
                        ValorDosPagamentos = lote.Rodape.Substring(23, 18).ToDecimal() / 100,
                        Ocorrencias = lote.Rodape.Substring(230, 10)
                    };
                }
                catch (Exception e)
                {
                    throw new Exception("Falha ao carregar o trailer do lote: " + e.Message + "!");
                }
            }
        }

        /// <summary>
        /// Reads the file trailer: the batch count at 17 and the record count at 23, both six
        /// digits. No Ocorrencias field is read, so the line needs only 29 characters, and neither
        /// count is checked against what was parsed.
        /// </summary>
        private RemessaDePagamentosDTO.RodapeDeArquivo deserializaRodapeDoArquivo()
        {
            try
            {
                return new RemessaDePagamentosDTO.RodapeDeArquivo
                {
                    CodigoDoBanco = this.arquivo.Rodape.Substring(0, 3).ToInt(),
                    CodigoDoLote = this.arquivo.Rodape.Substring(3, 4).ToInt(),
                    TipoDeRegistro = this.arquivo.Rodape.Substring(7, 1).ToInt(),
                    QuantidadeDeLotes = this.arquivo.Rodape.Substring(17, 6).ToInt(),
                    QuantidadeDeRegistros = this.arquivo.Rodape.Substring(23, 6).ToInt()
                };
            }
            catch (Exception e)
            {
                throw new Exception("Falha ao carregar o trailer do arquivo: " + e.Message + "!");
            }
        }
    }
}
