/*
 * Reads a PDS stream in three steps: the file header, then a run of blocks, each preceded by a
 * block header. Blocks whose type the factory can build are read and grouped by their runtime
 * type. Blocks of other types are skipped by their declared size.
 */
using System;
using System.IO;

using TorreNia.LanveMex.common.gui.messagebox;

namespace TorreNia.LanveMex.methods.core.oldpds
{
    class PdsReader
    {
        Stream m_InputStream;

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="filename">Имя файла, содержащего PDS-блоки</param>
        public PdsReader(string filename)
            : this(File.Open(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
        {
        }

        public PdsReader(Stream InputStream)
        {
            m_InputStream = InputStream;
        }

        #region header
        FileHeader m_FileHeader = new FileHeader();

        #endregion

        public GroupedBlocks Read()
        {
            GroupedBlocks blocks = new GroupedBlocks();

            m_FileHeader.Read(m_InputStream);

            try
            {
                // The loop stops once fewer than two bytes remain, so a single trailing byte is
                // never read as a header.
                while (m_InputStream.Position < m_InputStream.Length - 1)
                {
                    // Читаем PDS-заголовок
                    BlockHeader blockHeader = new BlockHeader();
                    blockHeader.Read(m_InputStream);

                    // Создаем блоки для конкретной записи (На основе чтения информации из заголовка блока)
                    Block block = BlockFactory.CreateBlock(blockHeader.pds_block_type);

                    // Пока блок не реализован, уходим в ffwd перед очередной итерацией
                    if (block != null)
                    {
                        long streamPos = m_InputStream.Position;

                        block.Read(m_InputStream);

                        blocks.Add(block.GetType(), block);

                        // fast forward to end-of-block
                        m_InputStream.Seek(streamPos, SeekOrigin.Begin);
                        // Seeking back to the post-header position and then forward by block_size
                        // lands on the next header however much Read consumed. For example, start
                        // 100, size 40 and Read taking 25 gives a next header at 140.
                        m_InputStream.Seek((long)blockHeader.block_size, SeekOrigin.Current);
                    }
                    else
                    {
                        // fast forward to end-of-block
                        m_InputStream.Seek((long)blockHeader.block_size, SeekOrigin.Current);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Errors inside the loop are shown to the user and the blocks read so far are
                // still returned. A failure while reading the file header above is not caught
                // here.
                ErrorMessageBox.Show("error reading PDS file", ex, true, true);
            }

            return blocks;
        }
    }
}
